using Microsoft.AspNetCore.Http;
using Alnotra.Core.Common.Enums;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The audit list's filter: free-text and id criteria, a UTC time window
/// (<c>FromUtc</c> inclusive, <c>ToUtc</c> exclusive) and the requested page.</summary>
public sealed record AuditFilter(
    string? Actor = null,
    Guid? TenantId = null,
    Guid? OrganisationId = null,
    string? Action = null,
    string? Entity = null,
    string? EntityId = null,
    string? Ip = null,
    DateTime? FromUtc = null,
    DateTime? ToUtc = null,
    int Page = 1,
    int PageSize = 50);

/// <summary>One row in the audit list — who did what, to what, in which org/tenant, from
/// where and at what time.</summary>
public sealed record AuditRow(
    long Id,
    DateTime AtUtc,
    ActorType ActorType,
    Guid? ActorUserId,
    string? Actor,
    Guid? ApiClientId,
    string Action,
    string? EntityType,
    string? EntityId,
    short? ProductId,
    Guid? OrganisationId,
    Guid? TenantId,
    string? Ip);

/// <summary>A single audit event with its <c>Changes</c> payload and request context.</summary>
public sealed record AuditDetail(
    AuditRow Row,
    string? ChangesJson,
    string? UserAgent,
    string? CorrelationId,
    Guid? ImpersonatorUserId);

/// <summary>
/// Backs the audit viewer and the activity tabs on the Organisation / Tenant detail
/// pages. Both queries go through <see cref="IOpsGateway.CallAsync{T}"/>.
/// </summary>
public sealed class AuditQueries(IOpsGateway gw)
{
    /// <summary>The export route's hard cap on returned rows.</summary>
    public const int MaxExportRows = 50_000;

    /// <summary>One audit event with its <c>Changes</c> payload and request context.</summary>
    public Task<AuditDetail> GetAsync(long id, CancellationToken ct = default)
        => gw.CallAsync<AuditDetail>("AuditQueries.GetAsync", false, [id], ct);

    /// <summary>One filtered, paginated page of audit events, newest first.</summary>
    public Task<Paged<AuditRow>> SearchAsync(AuditFilter f, CancellationToken ct = default)
        => gw.CallAsync<Paged<AuditRow>>("AuditQueries.SearchAsync", false, [f], ct);

    // --- CSV + query binding ---------

    /// <summary>CSV-escapes one cell — quotes when it holds a comma, quote, or newline.
    /// Spreadsheet formula injection (CWE-1236): a cell a spreadsheet would read as a
    /// formula (leading <c>=</c>, <c>+</c>, <c>-</c>, <c>@</c>, tab, or carriage return)
    /// gets a leading <c>'</c> so it displays as literal text; values are attacker-chosen.</summary>
    public static string Csv(string? value)
    {
        // Null and empty both give an empty, unquoted cell.
        if (string.IsNullOrEmpty(value)) return "";
        var v = value;
        // Only the first character decides the prefix. A formula character later in the cell
        // leaves it unchanged.
        if (v[0] is '=' or '+' or '-' or '@' or '\t' or '\r') v = "'" + v;
        // A cell that got the apostrophe prefix fails the v == value test, so it is always quoted.
        // For example, =1+1 is written as "'=1+1" in quotes.
        return (v.IndexOfAny([',', '"', '\r', '\n']) < 0 && v == value)
            ? v
            : "\"" + v.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"";
    }

    /// <summary>Binds the page's inline query parameters. Dates are IST (Asia/Kolkata)
    /// calendar days inclusive, converted to UTC; blank or unparsable values become
    /// <c>null</c>, except page and size, which fall back to 1 and 50.</summary>
    public static AuditFilter FromQuery(IQueryCollection q) => new(
        Actor: Q(q, "actor"),
        TenantId: Guid.TryParse(Q(q, "tenant"), out var t) ? t : null,
        OrganisationId: Guid.TryParse(Q(q, "org"), out var o) ? o : null,
        Action: Q(q, "action"),
        Entity: Q(q, "entity"),
        EntityId: Q(q, "entityId"),
        Ip: Q(q, "ip"),
        FromUtc: IstStartUtc(Q(q, "from"), 0),
        ToUtc: IstStartUtc(Q(q, "to"), 1),
        Page: int.TryParse(Q(q, "page"), System.Globalization.CultureInfo.InvariantCulture, out var p) ? p : 1,
        PageSize: int.TryParse(Q(q, "size"), System.Globalization.CultureInfo.InvariantCulture, out var s) ? s : 50);

    /// <summary>The export route's maximum date-range width.</summary>
    public static readonly TimeSpan MaxExportRange = TimeSpan.FromDays(31);

    /// <summary>
    /// Whitespace-only counts as absent. A key given more than once comes back as its values joined
    /// by commas.
    /// </summary>
    internal static string? Q(IQueryCollection q, string k)
        => q.TryGetValue(k, out var v) && !string.IsNullOrWhiteSpace(v) ? v.ToString() : null;

    // IST = UTC+05:30 with no DST: a selected day's 00:00 IST is 18:30Z on the prior day.
    internal static DateTime? IstStartUtc(string? s, int addDays)
    {
        // Only yyyy-MM-dd is accepted. Null, blank or any other form gives null, so that bound is
        // left open.
        if (!DateOnly.TryParseExact(s, "yyyy-MM-dd",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out var d))
            return null;
        // With addDays 1, the result is the start of the next IST day, so a "to" day is included
        // in full under the exclusive ToUtc. Day D becomes 18:30Z on D itself, while "from" D
        // becomes 18:30Z on the day before D.
        var local = d.ToDateTime(TimeOnly.MinValue).AddDays(addDays);
        // The offset is fixed at 5.5 hours because IST has no DST. Marking the Kind as Utc keeps
        // later code from shifting the value again.
        return DateTime.SpecifyKind(local.AddHours(-5.5), DateTimeKind.Utc);
    }
}
