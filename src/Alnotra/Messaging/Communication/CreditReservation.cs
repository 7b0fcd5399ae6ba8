namespace Alnotra.Messaging.Communication;

/// <summary>
/// A settlement's pre-flight credit answer: the ledger entry written (if any), the amount, a
/// refusal reason when the reservation was refused, and whether the tenant was exempt.
/// </summary>
public sealed record CreditReservation(
    long? LedgerEntryId,
    decimal Amount,
    string? Refusal,
    bool WasExempt);
