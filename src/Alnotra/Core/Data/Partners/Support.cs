using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners;

/// <summary>One workspace the asked person belongs to. <see cref="OpenUrl"/> is the deep link for
/// a hosted product and null where there is none.</summary>
public sealed record AssistWorkspace(
    Guid TenantId,
    string Product,
    string Name,
    string Slug,
    TenantStatus Status,
    string Plan,
    string? OpenUrl = null);

/// <summary>One open invoice the asked person owes, the assist view's read shape: the number is the
/// reference they quote, <see cref="Due"/> is the outstanding amount not the total.</summary>
public sealed record AssistInvoice(
    string Number,
    DateOnly Date,
    decimal Total,
    decimal Due,
    InvoiceStatus Status);

/// <summary>The whole of one brokered person as support reads it: the tagged hand-off, the
/// organisation, the workspaces it holds, its open invoices and its open tickets.</summary>
public sealed record AssistView(
    AssistSessionRow Session,
    string OrganisationCode,
    string Organisation,
    IReadOnlyList<AssistWorkspace> Workspaces,
    IReadOnlyList<AssistInvoice> OpenInvoices,
    IReadOnlyList<PartnerTicketRow> OpenTickets);
