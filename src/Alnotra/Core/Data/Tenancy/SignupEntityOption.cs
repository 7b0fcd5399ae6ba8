using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// One catalog entity offered on the self-sign-up picker, resolved from the seed catalog.
/// <see cref="Code" /> is the client-sent selection token.
/// </summary>
public sealed record SignupEntityOption(
    string Code,
    string Name,
    string Caption,
    string ProductCode,
    string ProductName,
    string? Icon,
    SignupEntityFlow Flow,
    string? HandoffUrl,
    string? HandoffButton,
    string? TradeNameHint,
    string? WorkspaceLabel,
    string? WorkspaceHint,
    string? SizeLabel,
    string? SizeHint,
    bool SizeRequired)
{
    /// <summary>True when the signup finishes in a handoff card rather than the entity form.</summary>
    public bool IsHandoff => Flow == SignupEntityFlow.Handoff;
}
