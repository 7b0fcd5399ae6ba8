using Alnotra.Core.Common.Enums;

namespace Alnotra.Console.OpsApp.Modules;

/// <summary>
/// View records for the console's org-scoped workspace pages
/// (home / billing / team).
/// </summary>
public sealed record ConsoleWorkspace(
    Guid Id, string DisplayName, string Slug, short ProductId, string Product,
    TenantStatus Status, string OpenUrl);

/// <summary>
/// StateId stays a raw short, unlike ConsoleWorkspace.Status, which uses TenantStatus.
/// </summary>
public sealed record ConsoleOrg(Guid Id, string Code, string Name, string LegalName, short StateId);
