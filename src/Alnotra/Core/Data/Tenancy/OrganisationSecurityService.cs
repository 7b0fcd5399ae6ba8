using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// MFA strictness levels for an organisation, and who each level covers.
/// </summary>
public sealed class OrganisationSecurityService
{
    /// <summary>
    /// The gateway is the only state this service holds. Strictness and Covers are static and do
    /// not use it.
    /// </summary>
    private readonly IOpsGateway _gw;
    public OrganisationSecurityService(IOpsGateway gw) => _gw = gw;

    public Task<MfaPolicyView> ViewAsync(Guid organisationId, CancellationToken ct = default)
        => _gw.CallAsync<MfaPolicyView>("OrganisationSecurityService.ViewAsync", false,
            new object[] { organisationId }, ct);

    /// <summary>How strict a level is — higher requires more.</summary>
    public static int Strictness(MfaRequirement level) => level switch
    {
        MfaRequirement.None             => 0,
        MfaRequirement.Owners           => 1,
        MfaRequirement.PowerHolders     => 2,
        MfaRequirement.OwnersAndAdmins  => 3,
        MfaRequirement.Everyone         => 4,
        _                               => 4
    };

    /// <summary>Does a level cover a person?</summary>
    public static bool Covers(MfaRequirement level, MfaImpactRow p) => level switch
    {
        MfaRequirement.Everyone        => true,
        MfaRequirement.OwnersAndAdmins => p.IsOwner || p.IsAdmin || p.HoldsPower,
        MfaRequirement.PowerHolders    => p.IsOwner || p.HoldsPower,
        MfaRequirement.Owners          => p.IsOwner,
        _                              => false
    };
}
