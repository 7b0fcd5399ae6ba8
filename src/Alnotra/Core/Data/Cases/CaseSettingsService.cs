/*
 * Exposes the helpdesk settings operations as thin async wrappers that each forward one call to
 * the injected IOpsGateway and return its task. Every method hands the gateway a literal naming
 * itself as "CaseSettingsService.<method>", then a flag that is false for the five list reads and
 * true for the twelve writes. It also passes an object array of its own arguments in parameter
 * order, and the cancellation token separately. Nothing is validated or cached here, and every
 * write comes back wrapped in Result or Result<T>.
 */
using System.Diagnostics.CodeAnalysis;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Cases;

/// <summary>
/// The settings the helpdesk runs on — the category tree, the SLA policies, the working week,
/// the holidays and the teams. Every call is forwarded to the ops gateway, with reads and writes flagged apart.
/// </summary>
[SuppressMessage("Performance", "CA1506")]
public sealed class CaseSettingsService
{
    /// <summary>
    /// Default calendar code for CalendarAsync and SaveDayAsync; as a const used in default
    /// parameters, its value is compiled into each call site that omits the code.
    /// </summary>
    public const string DefaultCalendar = "ALNOTRA-SUPPORT";

    /// <summary>
    /// The only state; every method goes through it, so a null gateway fails only on the first
    /// call.
    /// </summary>
    private readonly IOpsGateway _gw;
    /// <summary>
    /// The gateway is stored as given, with no null check.
    /// </summary>
    public CaseSettingsService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The operation name is a string literal rather than nameof, so renaming a method leaves its
    /// string unchanged.
    /// </summary>
    public Task<IReadOnlyList<CategoryView>> CategoriesAsync(CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<CategoryView>>("CaseSettingsService.CategoriesAsync", false, [], ct);

    /// <summary>
    /// Absent parent, policy or team ids go into the array as nulls, keeping each argument at a
    /// fixed position.
    /// </summary>
    public Task<Result<CaseCategory>> AddCategoryAsync(CaseType type, string name, int? parentId, CasePriority priority, int? policyId, int? teamId, CancellationToken ct = default) =>
        _gw.CallAsync<Result<CaseCategory>>("CaseSettingsService.AddCategoryAsync", true, [type, name, parentId, priority, policyId, teamId], ct);

    public Task<Result<CaseCategory>> UpdateCategoryAsync(int id, string name, CasePriority priority, int? policyId, int? teamId, bool isActive, CancellationToken ct = default) =>
        _gw.CallAsync<Result<CaseCategory>>("CaseSettingsService.UpdateCategoryAsync", true, [id, name, priority, policyId, teamId, isActive], ct);

    /// <summary>
    /// Takes only an id and a flag, unlike UpdateCategoryAsync, which resends every field along
    /// with isActive.
    /// </summary>
    public Task<Result> SetCategoryActiveAsync(int id, bool active, CancellationToken ct = default) =>
        _gw.CallAsync<Result>("CaseSettingsService.SetCategoryActiveAsync", true, [id, active], ct);

    public Task<IReadOnlyList<SlaPolicy>> PoliciesAsync(CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<SlaPolicy>>("CaseSettingsService.PoliciesAsync", false, [], ct);

    /// <summary>
    /// reassignTeamId is declared after ct, so positional callers must pass a token first, yet it
    /// goes last in the array, after isActive.
    /// </summary>
    public Task<Result<SlaPolicy>> SavePolicyAsync(int? id, string name, CasePriority? priority, int firstResponseMinutes, int resolutionMinutes, bool businessHoursOnly, bool isActive, CancellationToken ct = default, int? reassignTeamId = null) =>
        _gw.CallAsync<Result<SlaPolicy>>("CaseSettingsService.SavePolicyAsync", true, [id, name, priority, firstResponseMinutes, resolutionMinutes, businessHoursOnly, isActive, reassignTeamId], ct);

    /// <summary>
    /// The code is the array's only element here, while SaveDayAsync puts it last, after the hours.
    /// </summary>
    public Task<IReadOnlyList<BusinessCalendar>> CalendarAsync(string code = DefaultCalendar, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<BusinessCalendar>>("CaseSettingsService.CalendarAsync", false, [code], ct);

    /// <summary>
    /// Opening and closing times may each be null and are forwarded as nulls.
    /// </summary>
    public Task<Result> SaveDayAsync(byte weekday, TimeOnly? opens, TimeOnly? closes, string code = DefaultCalendar, CancellationToken ct = default) =>
        _gw.CallAsync<Result>("CaseSettingsService.SaveDayAsync", true, [weekday, opens, closes, code], ct);

    /// <summary>
    /// Only a lower date bound is sent; no end date is passed.
    /// </summary>
    public Task<IReadOnlyList<Holiday>> HolidaysAsync(DateOnly from, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<Holiday>>("CaseSettingsService.HolidaysAsync", false, [from], ct);

    public Task<Result<Holiday>> AddHolidayAsync(DateOnly date, string name, HolidayKind kind, short? stateId, CancellationToken ct = default) =>
        _gw.CallAsync<Result<Holiday>>("CaseSettingsService.AddHolidayAsync", true, [date, name, kind, stateId], ct);

    public Task<Result<Holiday>> UpdateHolidayAsync(int id, DateOnly date, string name, HolidayKind kind, CancellationToken ct = default) =>
        _gw.CallAsync<Result<Holiday>>("CaseSettingsService.UpdateHolidayAsync", true, [id, date, name, kind], ct);

    /// <summary>
    /// Removal is by id alone, with no date or kind.
    /// </summary>
    public Task<Result> RemoveHolidayAsync(int id, CancellationToken ct = default) =>
        _gw.CallAsync<Result>("CaseSettingsService.RemoveHolidayAsync", true, [id], ct);

    public Task<IReadOnlyList<TeamView>> TeamsAsync(CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<TeamView>>("CaseSettingsService.TeamsAsync", false, [], ct);

    public Task<Result<Team>> AddTeamAsync(string name, string email, CancellationToken ct = default) =>
        _gw.CallAsync<Result<Team>>("CaseSettingsService.AddTeamAsync", true, [name, email], ct);

    public Task<Result<Team>> UpdateTeamAsync(int id, string name, string email, bool isActive, CancellationToken ct = default) =>
        _gw.CallAsync<Result<Team>>("CaseSettingsService.UpdateTeamAsync", true, [id, name, email, isActive], ct);

    /// <summary>
    /// The new member is named by one phone-or-email string, whereas SetMemberAsync finds a member
    /// by user Guid.
    /// </summary>
    public Task<Result<TeamMember>> AddMemberAsync(int teamId, string phoneOrEmail, bool isLead, CancellationToken ct = default) =>
        _gw.CallAsync<Result<TeamMember>>("CaseSettingsService.AddMemberAsync", true, [teamId, phoneOrEmail, isLead], ct);

    /// <summary>
    /// isLead and isAvailable stay null when unchanged, and remove is always sent, so all five
    /// values reach the gateway positionally.
    /// </summary>
    public Task<Result> SetMemberAsync(int teamId, Guid userId, bool? isLead, bool? isAvailable, bool remove, CancellationToken ct = default) =>
        _gw.CallAsync<Result>("CaseSettingsService.SetMemberAsync", true, [teamId, userId, isLead, isAvailable, remove], ct);
}
