namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A kind of business a visitor can sign up as, and what the signup form asks of it. A Handoff
/// type sends the visitor on to the product's own registration instead.
/// </summary>
public class SignupEntityType
{
    public string Code { get; set; } = null!;
    public string Name { get; set; } = null!;
    public string Caption { get; set; } = null!;
    public string Icon { get; set; } = null!;
    public short SortOrder { get; set; }
    public SignupEntityFlow Flow { get; set; } = SignupEntityFlow.Direct;

    /// <summary>An https URL is used as given; any other path is joined to the product's base URL.</summary>
    public string? HandoffPath { get; set; }
    public string? HandoffButton { get; set; }
    public string? TradeNameHint { get; set; }
    public string? WorkspaceLabel { get; set; }
    public string? WorkspaceHint { get; set; }
    public string? SizeLabel { get; set; }
    public string? SizeHint { get; set; }

    /// <summary>Counts only when a SizeLabel is set.</summary>
    public bool SizeRequired { get; set; }
}
