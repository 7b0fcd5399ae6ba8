namespace Alnotra.Admin.Services;

/// <summary>
///     The console's picture of a customer's tenant: its organisation, workspaces, invoices, members and tickets.
/// </summary>
public sealed record ConsoleSnapshot(Guid TenantId, string TenantName,
    Guid OrganisationId, string OrganisationCode, string OrganisationName, string OwnerName,
    IReadOnlyList<ViewAsWorkspace> Workspaces, IReadOnlyList<ViewAsInvoice> Invoices, IReadOnlyList<MemberRow> Members,
    IReadOnlyList<ViewAsTicket> Tickets);
