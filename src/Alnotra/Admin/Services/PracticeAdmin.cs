using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Practice administration — how ALNOTRA staff verify a practice and its marketplace
/// terms. Staff-only.
///
/// SearchAsync / Practice360Async / Engagement360Async are READS.
/// </summary>
public sealed class PracticeAdmin(IOpsGateway gw)
{
    /// <summary>
    /// The gateway name is built from nameof, so renaming any method here changes the operation
    /// name sent. The bool marks the call as a read (false) or a write (true).
    /// </summary>
    public Task<IReadOnlyList<PracticeRow>> SearchAsync(string q, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<PracticeRow>>("PracticeAdmin." + nameof(SearchAsync), false, [q], ct);

    /// <summary>
    /// Write. The gateway receives the arguments in array order, so keep practiceId before
    /// verified. Passing false sends false rather than skipping the call.
    /// </summary>
    public Task<ActionResult> VerifyAsync(StaffActor actor, Guid practiceId, bool verified,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("PracticeAdmin." + nameof(VerifyAsync), true, [practiceId, verified], ct);

    /// <summary>
    /// Read. Returns the practice summary for one practice ID.
    /// </summary>
    public Task<Practice360> Practice360Async(Guid practiceId, CancellationToken ct = default)
        => gw.CallAsync<Practice360>("PracticeAdmin." + nameof(Practice360Async), false, [practiceId], ct);

    /// <summary>Every product with its programme and its loyalty tiers, for the editor.</summary>
    public Task<IReadOnlyList<ProgrammeView>> ProgrammesAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<ProgrammeView>>(
            "PracticeAdmin." + nameof(ProgrammesAsync), false, [], ct);

    /// <summary>Set a product's programme terms. Never edits a tier — remove and re-add.</summary>
    public Task<ActionResult> SaveProgrammeAsync(StaffActor actor, short productId,
        decimal referralPercent, int graceDays, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>(
            "PracticeAdmin." + nameof(SaveProgrammeAsync), true, [productId, referralPercent, graceDays], ct);

    /// <summary>
    /// Tiers has no edit path: SaveProgrammeAsync sets only the referral percent and grace days,
    /// and tiers change only through AddTierAsync and RemoveTierAsync.
    /// </summary>
    public sealed record ProgrammeView(
        short ProductId, string Product, decimal ReferralCreditPercent,
        int PayerGraceDays, IReadOnlyList<PracticeDiscountTier> Tiers);

    /// <summary>Add a loyalty tier.</summary>
    public Task<ActionResult> AddTierAsync(StaffActor actor, short productId,
        int minClients, decimal percent, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>(
            "PracticeAdmin." + nameof(AddTierAsync), true, [productId, minClients, percent], ct);

    /// <summary>Remove a loyalty tier by id.</summary>
    public Task<ActionResult> RemoveTierAsync(StaffActor actor, int tierId,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>("PracticeAdmin." + nameof(RemoveTierAsync), true, [tierId], ct);

    /// <summary>
    /// Flagged as a write like every other mutating call in this class. It takes only the practice
    /// ID.
    /// </summary>
    public Task<ActionResult> IssueStatementNowAsync(StaffActor actor, Guid practiceId,
        CancellationToken ct = default)
        => gw.CallAsync<ActionResult>(
            "PracticeAdmin." + nameof(IssueStatementNowAsync), true, [practiceId], ct);

    /// <summary>Engagement levels by name.</summary>
    public Task<IReadOnlyList<(string Name, EngagementLevel Level)>> LevelsAsync(
        CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<(string, EngagementLevel)>>(
            "PracticeAdmin." + nameof(LevelsAsync), false, [], ct);

    /// <summary>Every practice a workspace has engaged.</summary>
    public Task<IReadOnlyList<WorkspacePracticeRow>> PracticesOfWorkspaceAsync(
        Guid tenantId, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<WorkspacePracticeRow>>(
            "PracticeAdmin." + nameof(PracticesOfWorkspaceAsync), false, [tenantId], ct);

    /// <summary>
    /// One practice's engagement with one workspace.
    /// </summary>
    public sealed record WorkspacePracticeRow(
        Guid EngagementId, Guid PracticeId, string PracticeName, bool Verified,
        string Status, string Level, DateTime CreatedAtUtc, DateTime? EndedAtUtc,
        bool Pays, bool SetUpByPractice, bool? OwnerAccepted);

    /// <summary>
    /// Attach — or, with a null plan ID, detach — a practice's plan on a product.
    /// </summary>
    public Task<ActionResult> SetPlanAsync(StaffActor actor, string practiceCode,
        short productId, int? planId, CancellationToken ct = default)
        => gw.CallAsync<ActionResult>(
            "PracticeAdmin." + nameof(SetPlanAsync), true, [practiceCode, productId, planId], ct);

    /// <summary>
    /// A practice's price on each product.
    /// </summary>
    public Task<IReadOnlyList<PracticePlanOption>> PracticePlansAsync(
        CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<PracticePlanOption>>(
            "PracticeAdmin." + nameof(PracticePlansAsync), false, [], ct);

    /// <summary>Everything behind one engagement, one call.</summary>
    public Task<Engagement360> Engagement360Async(Guid engagementId,
        CancellationToken ct = default)
        => gw.CallAsync<Engagement360>(
            "PracticeAdmin." + nameof(Engagement360Async), false, [engagementId], ct);
}
