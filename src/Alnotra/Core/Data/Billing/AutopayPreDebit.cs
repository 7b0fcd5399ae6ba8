namespace Alnotra.Core.Data.Billing;

/// <summary>Outcome of sending the pre-debit notice for a charge. <paramref name="Required"/> is
/// whether a notice is needed at all; <paramref name="Sent"/> whether one actually went out;
/// <paramref name="Detail"/> says what happened.</summary>
public sealed record AutopayPreDebit(bool Required, bool Sent, string Detail);
