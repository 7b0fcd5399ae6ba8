using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Content;

/// <summary>One row of the workspaces a signed-in user may open. Status is on the row because we never hide a
/// subscription that has lapsed: its data is still there, and the user must be able to see why they cannot open it.</summary>
public sealed record UserWorkspace(
    Guid TenantId,
    string Name,
    string Slug,
    string ProductCode,
    string ProductName,
    string? AppUrl,
    TenantStatus Status,
    string Role);
