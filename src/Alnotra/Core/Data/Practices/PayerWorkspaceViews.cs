using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Practices
{
    /// <summary>
    /// The pending or approved payer-change request for a practice, including
    /// the <c>effectiveOn</c> date.
    /// </summary>
    public sealed record PayerRequestView(
        Guid Id,
        Guid PracticeId,
        string PracticeName,
        string RequestedBy,
        DateTime RequestedAtUtc,
        string Status,
        DateOnly? EffectiveOn);

    /// <summary>
    /// One practice of a <c>(tenant, workspace, payer)</c> cohort, with its
    /// current payer status and any pending or approved request.
    /// </summary>
    public sealed record WorkspacePayerView(
        Guid TenantId,
        string Workspace,
        string Payer,
        Guid? PracticeId,
        string PracticeName,
        Guid? EngagementId,
        DateTime? SinceUtc,
        PayerRequestView? Request,
        DateOnly? GraceUntil,
        bool InArrears,
        DateOnly? ArrearsGraceUntil,
        IReadOnlyList<PayerPracticeOption> Practices);

    /// <summary>
    /// A snapshot of a payer notice for the read-only preview; <c>toPractice</c>
    /// and <c>graceUntil</c> are carried with it.
    /// </summary>
    public sealed record PayerNotice(
        string Code,
        Guid TenantId,
        string Workspace,
        Guid PracticeId,
        string PracticeName,
        Guid EngagementId,
        bool ToPractice,
        string NewPayer,
        DateOnly? EffectiveOn,
        DateOnly? GraceUntil,
        string? Reason = null);
}
