using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// A client workspace the caller may service — one row the switcher chooses.
/// </summary>
public sealed record ServicedTenant(
    Guid TenantId,
    string Workspace,
    string Slug,
    TenantStatus Status,
    Guid OrganisationId,
    string OrganisationCode,
    string? Organisation,
    DateTime? ServicingSinceUtc,
    Guid? AgentUserId);

/// <summary>
/// Everything the "Acting as" switcher needs: who the caller is operating for,
/// at which partner, and the client workspaces they may open. Assembled in one
/// place so the identity chrome never makes per-tenant round trips.
/// </summary>
public sealed record ServicedTenants(
    Guid UserId,
    Guid PartnerId,
    string? PartnerCode,
    string? Partner,
    string? Role,
    IReadOnlyList<ServicedTenant> Tenants);

/// <summary>
/// A product the partner contributes to — shown as a sidebar link off‑tenant.
/// </summary>
public sealed record PartnerProductLink(
    short ProductId,
    string? Label,
    string? Url);

/// <summary>
/// One row in the partner console's support queue — a question that originated
/// on a client account, cross-referenced for the account manager who raised
/// it.
/// </summary>
public sealed partial record PartnerTicketRow(
    Guid Id,
    string Token,
    string Subject,
    string? Client,
    CaseStatus Status,
    CasePriority Priority,
    bool RaisedByPartner,
    DateTime CreatedAtUtc,
    DateTime? FirstRespondedAtUtc = null,
    DateTime? ResolvedAtUtc = null)
{
    /// <summary>Whether it still needs an answer or a decision.</summary>
    public bool IsOpen => Status is not (CaseStatus.Resolved or CaseStatus.Closed);

    /// <summary>
    /// Days since it was opened — while still waiting, and then locked in once
    /// it has been answered or closed, so a resolved ticket's figure stops
    /// climbing every day it sits on the page.
    /// </summary>
    public int WaitingDays(DateTime nowUtc) =>
        Math.Max(0, (int)((IsOpen ? nowUtc : ResolvedAtUtc ?? nowUtc) - CreatedAtUtc).TotalDays);
}

/// <summary>One turn in a partner ticket thread.</summary>
public sealed record PartnerTicketMessage(
    CaseAuthorType Author,
    string? Body,
    DateTime CreatedAtUtc);
