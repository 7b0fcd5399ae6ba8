namespace Alnotra.Payments.Abstractions;

/// <summary>
/// States of a split and its recipient transfers, mirroring the
/// governing Ledger's Transfer.Status column and its StatusCheck
/// constraint.
/// </summary>
public static class TransferStatuses
{
    public const string Pending = "Pending";
    public const string Created = "Created";
    public const string Processed = "Processed";
    public const string Failed = "Failed";
    public const string Reversed = "Reversed";
    public const string Cancelled = "Cancelled";

    /// <summary>
    /// Whether a transfer counts as sent to its recipient: either
    /// Created or Processed.
    /// </summary>
    public static bool IsSent(string status) =>
        status == Created || status == Processed;

    /// <summary>
    /// Keep in step with the Ledger's StatusCheck. IsSent compares case-sensitively, and a Reversed
    /// transfer no longer counts as sent even if it was processed.
    /// </summary>
    public static readonly IReadOnlyList<string> All =
        [Pending, Created, Processed, Failed, Reversed, Cancelled];
}
