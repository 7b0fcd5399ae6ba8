namespace Alnotra.Core.Data.Content;

/// <summary>
/// Who an announcement or send targets.
/// </summary>
public sealed record Audience(
    IReadOnlyList<string>? Plans = null,
    IReadOnlyList<Guid>? Tenants = null,
    IReadOnlyList<string>? Roles = null,
    IReadOnlyList<Guid>? Partners = null,
    IReadOnlyList<string>? PartnerRoles = null,
    IReadOnlyList<string>? PartnerTiers = null,
    IReadOnlyList<string>? PartnerTypes = null,
    IReadOnlyList<string>? States = null,
    IReadOnlyList<string>? BillingStates = null);
