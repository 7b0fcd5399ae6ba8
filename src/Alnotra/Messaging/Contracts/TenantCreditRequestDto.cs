namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Tenant-visible credit request lifecycle row.
/// </summary>
/// <param name="CommunicationCreditRequestId">Server-assigned request identifier.</param>
/// <param name="RequestedAmount">Tenant-requested top-up amount.</param>
/// <param name="ApprovedAmount">Ops-approved amount when decided.</param>
/// <param name="Status">Pending, Approved, or Declined.</param>
/// <param name="RequestNote">Tenant note on the request.</param>
/// <param name="DecisionNote">Ops note when decided.</param>
/// <param name="RequestedAtUtc">When the tenant submitted the request.</param>
/// <param name="DecidedAtUtc">When Ops approved or declined; null while pending.</param>
public sealed record TenantCreditRequestDto(
    int CommunicationCreditRequestId,
    decimal RequestedAmount,
    decimal? ApprovedAmount,
    string Status,
    string? RequestNote,
    string? DecisionNote,
    DateTime RequestedAtUtc,
    DateTime? DecidedAtUtc);

/// <summary>
/// Asks Ops to fund the account. Amount is an estimate the tenant supplies,
/// and Ops may approve less.
/// </summary>
/// <param name="Amount">Requested top-up amount.</param>
/// <param name="Note">Optional tenant justification shown to Ops.</param>
public sealed record RequestCreditRequest(decimal Amount, string? Note);
