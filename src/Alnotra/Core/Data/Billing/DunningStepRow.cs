using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// One row of the dunning schedule table, shaped for display. <see cref="ProductId"/> null is
/// the tenant-default set; a product with its own rows overrides it wholesale.
/// </summary>
public sealed record DunningStepRow(
    int Id,
    short? ProductId,
    short DaysFromDue,
    DunningAction Action,
    string? TemplateCode,
    bool IsActive);

/// <summary>The steps that apply to one invoice, tagged with what produced them.</summary>
public sealed record DunningSchedule(
    short? ProductId,
    /// <summary>The product the invoice aged under (its own name), or null for the tenant default set.</summary>
    string? ProductName,
    /// <summary>True when the steps below are this product's own; false when they fell back to the default set.</summary>
    bool HasOwnSteps,
    IReadOnlyList<DunningStepRow> Steps);

/// <summary>Input for adding or editing one dunning step.</summary>
public sealed record DunningStepInput(
    short DaysFromDue,
    DunningAction Action,
    string? TemplateCode,
    bool IsActive);
