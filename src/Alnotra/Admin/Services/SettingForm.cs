using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>The editable fields of a catalogue setting.</summary>
public sealed class SettingForm
{
    /// <summary>
    /// Starts as null despite its non-nullable type, so whatever binds or builds the form must set
    /// it before anything reads it; the same holds for Name.
    /// </summary>
    public string Code { get; set; } = null!;

    public string Name { get; set; } = null!;

    public string? Description { get; set; }

    /// <summary>How the value is validated wherever it is entered.</summary>
    public ProductSettingDataType DataType { get; set; } = ProductSettingDataType.Text;

    /// <summary>Presentation grouping — "Database", "Admin portal", "Subdomain" on the seeded rows.</summary>
    public string? GroupName { get; set; }

    /// <summary>A list setting's choices, comma-separated, in display order. Null for any other type.</summary>
    public string? Options { get; set; }

    /// <summary>
    /// Held as text whatever the DataType, so a number or list choice arrives here as a string.
    /// </summary>
    public string? DefaultValue { get; set; }

    /// <summary>Optional feature link for gating-guard bookkeeping.</summary>
    public int? FeatureId { get; set; }

    /// <summary>Regular expression the value must match, for free-text settings; null for any type with its own grammar.</summary>
    public string? ValidationRegex { get; set; }

    public short SortOrder { get; set; }

    public bool IsRequired { get; set; }

    public bool TenantEditable { get; set; }

    public bool IsActive { get; set; }
}
