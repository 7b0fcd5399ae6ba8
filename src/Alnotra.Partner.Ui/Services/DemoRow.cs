/*
 * Immutable records with value equality: NewDemo holds the input for creating a demo, and DemoRow
 * holds one demo as displayed.
 */
namespace Alnotra.Partner.Ui.Services;

public sealed record NewDemo(
    PartnerDemoKind Kind,
    string ProductCode,
    string BusinessName,
    Guid? LeadCaseId,
    string? ProspectIsd,
    string? ProspectMobile,
    string? PlanCode);

/// <summary>
/// Partner is the only optional parameter and defaults to null.
/// </summary>
public sealed record DemoRow(
    Guid Id,
    PartnerDemoKind Kind,
    string Product,
    string BusinessName,
    string Staff,
    PartnerDemoStatus Status,
    DateTime? EndsAtUtc,
    int? DaysLeft,
    bool CanExtend,
    Guid TenantId,
    Guid? LeadCaseId,
    string OpenUrl,
    string? Partner = null);
