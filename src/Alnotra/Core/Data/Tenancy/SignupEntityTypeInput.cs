namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Data.Entities;

/// <summary>
/// Create / update body for a catalogue row. Mirrors <see cref="SignupEntityType"/>;
/// <see cref="Flow"/> is the decoded flow. Neither <c>Code</c> nor
/// <c>ProductId</c> is server-controlled — <c>Code</c> is the mutable
/// slug, <c>ProductId</c> is the explicit mapping to the entitlement
/// catalogue.
/// </summary>
public sealed record SignupEntityTypeInput(
    string Code,
    string Name,
    string Caption,
    short? ProductId,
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
    short SortOrder);
