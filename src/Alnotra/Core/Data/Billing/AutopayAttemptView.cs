using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Read-model view for <c>GetAutopayAttemptsQuery</c> — one charge attempt
/// against a case, with its classification (and decline reason when
/// present).
/// </summary>
/// <param name="AttemptNumber">
/// Attempt counter within the case.
/// </param>
/// <param name="Amount">What we tried to charge.</param>
/// <param name="Status">
/// Lifecycle status of the attempt.
/// </param>
/// <param name="Classification">
/// Routing classification of the attempt.
/// </param>
/// <param name="Reason">Decline reason text, when classified.</param>
/// <param name="CreatedAtUtc">When the attempt was created.</param>
/// <param name="CompletedAtUtc">
/// When the attempt resolved; null while unresolved.
/// </param>
/// <param name="NextRetryAtUtc">
/// Next-try instant, when a retry is scheduled; null otherwise.
/// </param>
public sealed record AutopayAttemptView(
    byte AttemptNumber,
    decimal Amount,
    AutopayAttemptStatus Status,
    string Classification,
    string? Reason,
    DateTime CreatedAtUtc,
    DateTime? CompletedAtUtc,
    DateTime? NextRetryAtUtc);
