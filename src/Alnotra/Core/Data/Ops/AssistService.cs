using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>A support session accountability row for the ops assist report.</summary>
public sealed record AssistSessionRow(Guid Id, ImpersonationMode Mode, bool ReadOnly, Guid StaffUserId,
    string Staff, Guid TenantId, string Tenant, string? Organisation, string? Product, string Reason,
    DateTime StartedAtUtc, DateTime ExpiresAtUtc, DateTime? EndedAtUtc, Guid? ConsentId, Guid? ApprovalId,
    string? ApprovedBy, int AuditEvents, int ReportedActions = 0, string? Scope = null, bool Overridden = false);

/// <summary>One step a staff member took inside a support session (as the tenant's users).</summary>
public sealed record AssistActionRow(DateTime AtUtc, string Method, string Path, int? Status,
    string? Summary, Guid? ActorUserId);

/// <summary>What a support session says it is about to do, reported by the session itself.</summary>
public sealed record AssistActionRecorded(Guid SessionId, string Kind, DateTime AtUtc);

/// <summary>
/// Every member forwards to the gateway by operation name without validating or transforming
/// anything locally. Each args array is positional, so its order must match the remote method's
/// parameters exactly.
/// </summary>
public sealed class AssistService
{
    /// <summary>
    /// The event names are plain strings; anything that matches on them must change along with
    /// them.
    /// </summary>
    public const string StartedEvent = "assist.started";
    public const string EndedEvent = "assist.ended";

    /// <summary>Ceiling, in minutes, on a single session.</summary>
    public const int BreakGlassMaxMinutes = 15;

    /// <summary>What a session declared it was about to do when it reported the action.</summary>
    public const string ActionReported = "assist.action";

    /// <summary>
    /// This is the only dependency; all reads and writes go through it.
    /// </summary>
    readonly IOpsGateway _gw;

    public AssistService(IOpsGateway gw) => _gw = gw;

    /// <summary>The session's own steps.</summary>
    public Task<IReadOnlyList<AssistActionRow>> ActionsAsync(Guid sessionId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<AssistActionRow>>("AssistService.ActionsAsync", false, args: [sessionId], ct);

    /// <summary>Tenant-side lookups used by the assist middleware.</summary>
    public Task<AssistConsent?> ActiveConsentAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<AssistConsent?>("AssistService.ActiveConsentAsync", false, args: [tenantId], ct);

    /// <summary>
    /// Needs both the staff and tenant ids; the result is null when that pair has no active
    /// session.
    /// </summary>
    public Task<ImpersonationSession?> ActiveSessionAsync(Guid staffUserId, Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<ImpersonationSession?>("AssistService.ActiveSessionAsync", false, args: [staffUserId, tenantId], ct);

    /// <summary>Ops report: what staff did inside which tenant, and under whose consent/approval.</summary>
    public Task<IReadOnlyList<AssistSessionRow>> ReportAsync(DateTime fromUtc, DateTime toUtc, Guid? tenantId = null,
        Guid? organisationId = null, ImpersonationMode? mode = null, int take = 500,
        CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<AssistSessionRow>>("AssistService.ReportAsync", false, args: [fromUtc, toUtc, tenantId, organisationId, mode, take], ct);

    /// <summary>An organisation's assist consents.</summary>
    public Task<IReadOnlyList<AssistConsentRow>> ConsentsAsync(Guid organisationId,
        CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<AssistConsentRow>>("AssistService.ConsentsAsync", false, args: [organisationId], ct);

    /// <summary>Open a consent window; <paramref name="tenantId"/> null = organisation-wide.</summary>
    public Task<Result<AssistConsent>> GrantConsentAsync(Guid organisationId, Guid? tenantId, Guid grantedBy,
        int hours, bool allowWrite, string? note, string? scopeCode, CancellationToken ct = default)
        => _gw.CallAsync<Result<AssistConsent>>("AssistService.GrantConsentAsync#organisationId-tenantId-grantedBy-hours-allowWrite-note-scopeCode-ct", true,
            args: [organisationId, tenantId, grantedBy, hours, allowWrite, note, scopeCode], ct);

    /// <summary>
    /// Each overload has its own operation name, with its parameter names, including ct, appended
    /// after '#', so the gateway can tell the two GrantConsentAsync overloads apart. The token
    /// itself travels separately, never inside args. Renaming a parameter means changing this
    /// string with it.
    /// </summary>
    public Task<Result<AssistConsent>> GrantConsentAsync(Guid organisationId, Guid? tenantId, Guid grantedBy,
        int hours, bool allowWrite, string? note, CancellationToken ct = default)
        => _gw.CallAsync<Result<AssistConsent>>("AssistService.GrantConsentAsync#organisationId-tenantId-grantedBy-hours-allowWrite-note-ct", true,
            args: [organisationId, tenantId, grantedBy, hours, allowWrite, note], ct);

    public Task<Result<int>> RevokeConsentAsync(Guid organisationId, Guid consentId, Guid by,
        CancellationToken ct = default)
        => _gw.CallAsync<Result<int>>("AssistService.RevokeConsentAsync", true, args: [organisationId, consentId, by], ct);
}
