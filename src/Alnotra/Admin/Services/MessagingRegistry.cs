using Alnotra.Messaging.Communication;

namespace Alnotra.Admin.Services;

/// <summary>A declaration catalog row for the Messaging admin's registry view.</summary>
public sealed record RegistryAccount(
    int Id,
    string DisplayName,
    string Provider,
    bool IsActive,
    string SmsSenderId,
    string WabaNumber);

/// <summary>
/// Accounts come from the (tenant, product) declaration catalog, and Templates holds the product's
/// current templates. Both are filled by the operation behind RegistryAsync.
/// </summary>
public sealed record RegistryView(
    IReadOnlyList<RegistryAccount> Accounts,
    IReadOnlyList<RegistryTemplateDto> Templates);

/// <summary>The raw fields a rule form posts, the way the screen's strings arrive.</summary>
public sealed record RuleForm(
    int? MappingId,
    string EventCode,
    string Channel,
    int? ProviderTemplateId,
    string ParameterMap,
    string ButtonMap,
    string HeaderTextToken,
    bool IsActive,
    string? Language = null,
    string? HeaderMediaLinkToken = null,
    Guid? WorkspaceId = null,
    bool? RequireAllTokens = null);
