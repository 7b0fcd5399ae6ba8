using Alnotra.Core.Data.Approvals;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
/// Everything a write-off's page needs at once — the row itself,
/// why it can't be recorded if it can't, and what's already been
/// asked for or decided. Nothing here is load-bearing; the POST
/// re-checks every part of it before touching the database.
/// </summary>
/// <param name="Done">The outcome — set when the write-off was actually recorded.</param>
/// <param name="Blocker">Null when the invoice looks writable; otherwise the reason none is.</param>
/// <param name="Approval">The most recent approval row for this invoice's write-off, if any.</param>
/// <param name="MinAgeDays">The minimum age the service will write off below — shown on the page alongside the form.</param>
public sealed record WriteOffView(
    InvoiceWriteOff? Done,
    string? Blocker,
    ApprovalRow? Approval,
    int MinAgeDays);
