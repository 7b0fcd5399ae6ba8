namespace Alnotra.Payments.Abstractions;

/// <summary>
/// States of a payment transaction, mirroring the governing Ledger's PaymentTransaction.Status column and its
/// StatusCheck constraint.
/// A transaction starts Pending, becomes Succeeded or Failed when the gateway confirms the
/// outcome, and can later become Refunded once a refund is recorded against it.
/// </summary>
public static class PaymentStatuses
{
    public const string Pending = "Pending";
    public const string Succeeded = "Succeeded";
    public const string Failed = "Failed";
    public const string Refunded = "Refunded";

    /// <summary>
    /// Keep in step with the Ledger's StatusCheck. These are stored states; Authorized exists only
    /// as a webhook event type and has no status here.
    /// </summary>
    public static readonly IReadOnlyList<string> All = [Pending, Succeeded, Failed, Refunded];
}
