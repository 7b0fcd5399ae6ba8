namespace Alnotra.Payments.Abstractions;

/// <summary>
/// States of a Razorpay linked account, mirroring the governing
/// Ledger's LinkedAccount.Status column and its StatusCheck
/// constraint.
/// </summary>
public static class LinkedAccountStatuses
{
    public const string Pending = "Pending";
    public const string Active = "Active";
    public const string Suspended = "Suspended";

    /// <summary>
    /// Must list exactly the values the Ledger's StatusCheck constraint allows; add a new state in
    /// both places.
    /// </summary>
    public static readonly IReadOnlyList<string> All = [Pending, Active, Suspended];
}
