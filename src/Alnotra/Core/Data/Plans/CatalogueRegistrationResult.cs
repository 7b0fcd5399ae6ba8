namespace Alnotra.Core.Data.Plans;

/// <summary>
/// Observable result of registering code-declared catalogue definitions, so operators
/// can see what was loaded and which definitions conflicted rather than registering
/// silently. Counts report rows touched against the target repositories.
/// </summary>
public sealed record CatalogueRegistrationResult(
    string Product,
    RegistrationCounts Features,
    RegistrationCounts AddOns,
    RegistrationCounts Settings,
    IReadOnlyList<string> Notes,
    RegistrationCounts? Modules = null,
    RegistrationCounts? Metrics = null);
