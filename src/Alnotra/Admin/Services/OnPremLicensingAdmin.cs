/*
 * Exposes on-prem licensing to admin staff: each instance method forwards its arguments, under the
 * name "OnPremLicensingAdmin.<method>", to the injected IOpsGateway and returns its typed result.
 * Reads pass false as the gateway flag, while CreateKeyAsync, IssueAsync and SaveAsync pass true.
 * The static helpers run locally: one gates the UI and the others turn form text into lists and
 * maps.
 */
using System.Security.Claims;
using System.Text.Json;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Common.Security.Onprem;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>On-prem licensing: signing keys, deployments, licences, and
/// the fleet push. Only superadmin may manage — see <see cref="CanManage"/>.</summary>
public sealed class OnPremLicensingAdmin(IOpsGateway gw)
{
    public Task<ActionResult> CreateKeyAsync(StaffActor actor, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("OnPremLicensingAdmin.CreateKeyAsync", true, [],ct);

    public Task<OnPremDeployment?> GetAsync(Guid id, CancellationToken ct) =>
        gw.CallAsync<OnPremDeployment?>("OnPremLicensingAdmin.GetAsync", false, [id],ct);

    /// <summary>
    /// Sends the deployment id and the validity bounds in that order. The Licence element is
    /// nullable, so callers must handle a result that has no id.
    /// </summary>
    public Task<(ActionResult Result, Guid? Licence)> IssueAsync(
        StaffActor actor, Guid deploymentId, DateTime validFromUtc, DateTime validToUtc, CancellationToken ct) =>
        gw.CallAsync<(ActionResult, Guid?)>("OnPremLicensingAdmin.IssueAsync", true, [deploymentId, validFromUtc, validToUtc],ct);

    public Task<IReadOnlyList<SigningKey>> KeysAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<SigningKey>>("OnPremLicensingAdmin.KeysAsync", false, [],ct);

    public Task<IReadOnlyList<OnPremLicence>> LicencesAsync(Guid deploymentId, CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<OnPremLicence>>("OnPremLicensingAdmin.LicencesAsync", false, [deploymentId],ct);

    public Task<IReadOnlyList<DeploymentRow>> ListAsync(CancellationToken ct) =>
        gw.CallAsync<IReadOnlyList<DeploymentRow>>("OnPremLicensingAdmin.ListAsync", false, [],ct);

    /// <summary>
    /// This is a change, yet it passes false as the gateway flag, unlike the other changes here.
    /// </summary>
    public Task<ActionResult> PushAsync(StaffActor actor, Guid licenceId, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("OnPremLicensingAdmin.PushAsync", false, [licenceId],ct);

    public Task<ActionResult> SaveAsync(StaffActor actor, DeploymentInput input, CancellationToken ct) =>
        gw.CallAsync<ActionResult>("OnPremLicensingAdmin.SaveAsync", true, [input],ct);

    /// <summary>
    /// The match is exact and case-sensitive, so null or "SuperAdmin" gives false.
    /// </summary>
    public static bool CanManage(string? role) => string.Equals(role, "superadmin", StringComparison.Ordinal);

    /// <summary>Codes are a comma, semicolon or whitespace-separated list,
    /// trimmed and de-duplicated case-insensitively.</summary>
    public static List<string> SplitCodes(string? codes) =>
        (codes ?? "").Split([',', ';', ' ', '\n', '\r'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Distinct(StringComparer.OrdinalIgnoreCase).ToList();

    /// <summary>
    /// Null or blank text gives an empty map, and unparseable JSON gives null, so callers can tell
    /// "no limits" from bad input. For example, {"seats":5} parses, but {"seats":1.5} gives null.
    /// </summary>
    public static Dictionary<string, int>? ParseLimits(string? json)
    {
        try { return JsonSerializer.Deserialize<Dictionary<string, int>>(string.IsNullOrWhiteSpace(json) ? "{}" : json); }
        catch (JsonException) { return null; }
    }

    /// <summary>
    /// Follows the same contract as ParseLimits, for a JSON string array. Blank text gives an empty
    /// list, and malformed JSON or a non-string item such as [1] gives null.
    /// </summary>
    public static List<string>? ParseFeatures(string? json)
    {
        try { return JsonSerializer.Deserialize<List<string>>(string.IsNullOrWhiteSpace(json) ? "[]" : json); }
        catch (JsonException) { return null; }
    }
}
