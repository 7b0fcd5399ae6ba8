using System;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners;

// PartnerRow and PartnerTicketRow stand twice: the fuller copies in PartnerRow.cs and
// PartnerWorkspaceData.cs are the ones built, so these two are left out of the build.
#if PARTNERS_DASHBOARD_ROWS
/// <summary>A partner as the dashboard sees it. The tenant and organisation ids are null while the
/// partner has not been provisioned yet.</summary>
public sealed record PartnerRow(
    Guid PartnerId,
    string Name,
    PartnerTier Tier,
    PartnerStatus Status,
    Guid? TenantId,
    Guid? OrganisationId);
#endif

/// <summary>One line of a partner's recent ledger, flattened to the dashboard's amount and balance columns.</summary>
public sealed record PartnerTransactionRow(
    PartnerTransactionType Type,
    decimal Amount,
    decimal Balance,
    string? Reference,
    DateTime At);

#if PARTNERS_DASHBOARD_ROWS
/// <summary>One line of the tickets a partner runs for its own end users.</summary>
public sealed record PartnerTicketRow(
    Guid TicketId,
    uint Ref,
    string Contact,
    string Subject,
    TicketStatus Status,
    DateTime UpdatedAt);
#endif

/// <summary>A billing document as the dashboard reads it, with its document type so an invoice and a
/// credit note are told apart without reading the detail, and with its own calendar dates for the
/// issue and due days.</summary>
public sealed record PartnerInvoiceRow(
    Guid Id,
    string Number,
    InvoiceStatus Status,
    decimal Net,
    decimal Vat,
    decimal Total,
    decimal Balance,
    string Currency,
    DateOnly Issue,
    DateOnly Due,
    InvoiceDocumentType Document);

/// <summary>One invoice line: the service key, the amount in minor units, the optional period bounds
/// and the quantity.</summary>
public sealed record PartnerInvoiceLineRow(
    string Service,
    int AmountMinor,
    DateOnly? Start,
    DateOnly? End,
    decimal Quantity);

/// <summary>A partner's balance and how that balance is computed, for the billing face. The
/// reconciliation check is reported here rather than raised.</summary>
public sealed record PartnerBillingState(
    decimal Balance,
    string Currency,
    Guid? BalancingLedger,
    PartnerReconciliationCheck Reconciliation);

/// <summary>One operator managing a partner, as the panel lists them.</summary>
public sealed record PartnerManagerRow(
    Guid UserId,
    string Email,
    string DisplayName,
    DateTime AddedAt);

/// <summary>A Help refusal as the audit serves it, attributed two ways. <see cref="PartnerId"/> is the
/// partner membership the refused request sat under, set only when the actor reached the partner as one
/// of its managers; <see cref="OrganisationId"/> is the organisation named in the refused path.
/// Both travel as primitives so the layers under the audit see no named types.</summary>
public sealed record AccessRefusalRow(
    DateTime AtUtc,
    Guid? UserId,
    string? User,
    Guid? OrganisationId,
    string? Organisation,
    string What,
    string Reason,
    Guid? PartnerId = null,
    string? Partner = null);
