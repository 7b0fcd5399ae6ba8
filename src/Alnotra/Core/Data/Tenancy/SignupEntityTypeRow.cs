namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Data.Entities;

/// <summary>
/// One row of the tenant-catalogue list.
/// Mirrors <see cref="SignupEntityType"/>; <see cref="Flow"/> is the decoded flow.
/// </summary>
public sealed record SignupEntityTypeRow(
    int Id,
    string Code,
    string Name,
    string Caption,
    short? ProductId,
    string? Product,
    string Icon,
    SignupEntityFlow Flow,
    string? HandoffPath,
    string HandoffButton,
    string? TradeNameHint,
    string WorkspaceLabel,
    string? WorkspaceHint,
    string? SizeLabel,
    string? SizeHint,
    bool SizeRequired,
    short SortOrder,
    bool IsActive);
