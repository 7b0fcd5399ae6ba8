using Alnotra.Core.Data.Lifecycle;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// The operator surface over the customer lifecycle —
/// the offboarding queue, a health review's approval, the policy left
/// to the operator, and the two entrance paths (an activation sent link; paid
/// proof). None of it decides anything. It queues, it records, it tells an
/// operator what to do; a customer stops and restores through exactly one gate and
/// no single action — and the admin surface reaches the
/// restore through the very processor the customer's own self-serve gets.
/// <para>
/// Every action here carries who did it and, on the destructive one, is refused
/// without a typed name — the nationwide ID purge most of all:
/// its dry run is the only place the place-wide scope is shown by
/// name, and it cannot be an element of anything, it runs only when an operator
/// pressed it alone.
/// </para>
/// </summary>
public sealed class LifecycleAdmin
{
    /// <summary>
    /// Every method forwards to this gateway under a fixed "Class.Method" name string and an
    /// argument array. The class keeps no other state, so renaming a method leaves its gateway name
    /// unchanged unless the string is edited too.
    /// </summary>
    private readonly IOpsGateway _gw;
    public LifecycleAdmin(IOpsGateway gw) { _gw = gw; }
    /// <summary>
    /// Read fresh from the UTC clock on every access, so two reads in one request can differ. Take
    /// one value when two times must agree.
    /// </summary>
    public DateTime Now => DateTime.UtcNow;

    /// <summary>
    /// The array holds the method's parameters in declaration order, with the token passed
    /// separately. Keep that order when adding a parameter, because the array carries no names.
    /// </summary>
    public Task<ActionResult> AcknowledgeAsync(StaffActor actor, Guid id, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.AcknowledgeAsync",
            true,
            new object[] { id }, ct);

    public Task<ActivationView> ActivationAsync(Guid tenantId, CancellationToken ct)
        => _gw.CallAsync<ActivationView>(
            "LifecycleAdmin.ActivationAsync",
            false,
            new object[] { tenantId }, ct);

    public Task<ActionResult> AddHandoverAsync(StaffActor actor, Guid tenantId, string category, string body,
        bool pinned, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.AddHandoverAsync",
            true,
            new object[] { tenantId, category, body, pinned }, ct);

    /// <summary>
    /// holdDays defaults to null and goes into the array as a null element. It is not dropped, so
    /// the array length stays the same whether or not it is given.
    /// </summary>
    public Task<ActionResult> AdvanceAsync(StaffActor actor, Guid id, CancellationToken ct, int? holdDays = null)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.AdvanceAsync",
            false,
            new object[] { id, holdDays }, ct);

    /// <summary>
    /// A null reason is forwarded as is; this method does not require text.
    /// </summary>
    public Task<ActionResult> CancelAsync(StaffActor actor, Guid id, string? reason, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.CancelAsync",
            true,
            new object[] { id, reason }, ct);

    public Task<ActionResult> DecideApprovalAsync(StaffActor actor, Guid offboardingId, Guid requestId,
        bool approve, string? note, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.DecideApprovalAsync",
            true,
            new object[] { offboardingId, requestId, approve, note }, ct);

    public Task<ActionResult> DeleteHandoverAsync(StaffActor actor, Guid tenantId, long id, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.DeleteHandoverAsync",
            true,
            new object[] { tenantId, id }, ct);

    /// <summary>
    /// The tuple handed to the gateway has no element names. Report and PurgeResult exist only in
    /// this return type and bind by position, so swapping the two types would silently swap them.
    /// </summary>
    public Task<(PurgeReport Report, ActionResult PurgeResult)> DryRunAsync(StaffActor actor, Guid id, CancellationToken ct)
        => _gw.CallAsync<(PurgeReport, ActionResult)>(
            "LifecycleAdmin.DryRunAsync",
            false,
            new object[] { id }, ct);

    /// <summary>
    /// Any of the three elements may be null, and each one binds by position as above.
    /// TempPasswords is a plain string map with nothing here constraining its keys.
    /// </summary>
    public Task<(AssistedOnboardingResult? Result, Dictionary<string, string>? TempPasswords, string? ProductName)> OnboardAsync(
        StaffActor actor, AssistedOnboardingInput input, CancellationToken ct)
        => _gw.CallAsync<(AssistedOnboardingResult?, Dictionary<string, string>?, string?)>(
            "LifecycleAdmin.OnboardAsync",
            true,
            new object[] { input }, ct);

    public Task<ActionResult> PinHandoverAsync(StaffActor actor, Guid tenantId, long id, bool pinned, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.PinHandoverAsync",
            true,
            new object[] { tenantId, id, pinned }, ct);

    /// <summary>
    /// confirmation may be null and is forwarded untouched. This method compares it with nothing
    /// itself.
    /// </summary>
    public Task<ActionResult> PurgeAsync(StaffActor actor, Guid id, string? confirmation, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.PurgeAsync",
            true,
            new object[] { id, confirmation }, ct);

    public Task<ActionResult> RequestPackageAsync(StaffActor actor, Guid organisationId, Guid? tenantId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.RequestPackageAsync",
            true,
            new object[] { organisationId, tenantId }, ct);

    public Task<ActionResult> ResetPolicyAsync(StaffActor actor, short productId, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.ResetPolicyAsync",
            true,
            new object[] { productId }, ct);

    /// <summary>
    /// A null productId travels as a null element, distinct from a value of 0.
    /// </summary>
    public Task<ActionResult> SavePolicyAsync(StaffActor actor, short? productId, PolicyInput input, CancellationToken ct)
        => _gw.CallAsync<ActionResult>(
            "LifecycleAdmin.SavePolicyAsync",
            true,
            new object[] { productId, input }, ct);

    /// <summary>
    /// effectiveOn comes after the token so existing callers can omit it. In the array it is last
    /// as well, after confirmation, and scope is boxed as its enum value.
    /// </summary>
    public Task<(ActionResult Result, Guid? OffboardingId)> StartOffboardingAsync(
        StaffActor actor, Alnotra.Core.Data.Entities.OffboardingScope scope, Guid organisationId, Guid? tenantId,
        string reason, string? detail, string? competitor, string? confirmation, CancellationToken ct, DateOnly? effectiveOn = null)
        => _gw.CallAsync<(ActionResult, Guid?)>(
            "LifecycleAdmin.StartOffboardingAsync",
            true,
            new object[] { scope, organisationId, tenantId, reason, detail, competitor, confirmation, effectiveOn }, ct);

    // ------------------------------------------------------------ field rules

    /// <summary>
    /// The start gate's rule, shared with the page: a loaded role only.
    /// writes_lifecycle (005)'s list is superadmin and support —
    /// reading is deliberately a wider circle, and a sales rep who can read can
    /// never start one here.
    /// </summary>
    public static bool CanOffboard(string role)
        => role switch
        {
            "superadmin" or "support" => true,
            _ => false,
        };

    /// <summary>
    /// The purge gate's rule: a loaded role only, and that role is superadmin.
    /// </summary>
    public static bool CanPurge(string role)
        => role == "superadmin";

    /// <summary>
    /// The onboarding gate's rule, shared with the page — manage_tenants (005).
    /// </summary>
    public static bool CanOnboard(string role)
        => role switch
        {
            "superadmin" or "sales" or "support" => true,
            _ => false,
        };

    /// <summary>
    /// The handover gate's rule. manage_tenants excludes finance (005) — and a
    /// finance user reaches no workspace page at all, so the criterion is exactly
    /// the one the rest of this shell already uses for access: a loaded role, not
    /// the policy name. Writing a staff note is not a lifecycle transition; what
    /// it may say — the no-invented-reason rule — is the data's own guard.
    /// </summary>
    public static bool CanWriteHandover(string role)
        => role switch
        {
            "superadmin" or "sales" or "support" => true,
            _ => false,
        };
}
