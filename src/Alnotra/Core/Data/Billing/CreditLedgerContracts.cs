using System;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// One stored free-credit grant, including the amount still left to spend.
/// </summary>
public sealed record CreditRow(
    Guid Id,
    Guid OrganisationId,
    Guid? TenantId,
    short? ProductId,
    TenantCreditSource Source,
    string SourceRef,
    string Reason,
    decimal Amount,
    decimal Remaining,
    DateOnly? ExpiresOn,
    Guid? GrantedBy,
    DateTime? RevokedAtUtc,
    DateTime CreatedAtUtc);

/// <summary>
/// A request to grant free credit to an organisation.
/// </summary>
public sealed record GrantCredit(
    Guid OrganisationId,
    decimal Amount,
    string Reason,
    TenantCreditSource Source,
    Guid? TenantId = null,
    short? ProductId = null,
    string? SourceRef = null,
    DateOnly? ExpiresOn = null,
    Guid? GrantedBy = null)
{
}
