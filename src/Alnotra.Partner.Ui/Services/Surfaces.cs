/*
 * Declares immutable positional records that carry flat, read-only rows for interaction,
 * daily-item and customer views.
 */
namespace Alnotra.Partner.Ui.Services;

public sealed record InteractionRow(Guid Id, InteractionKind Kind, DateTime OccurredAtUtc, InteractionOutcome Outcome,
    string? Notes, string? NextStep, DateOnly? NextStepOn, string? Staff, bool CheckedIn, int Files);

/// <summary>
/// Kind is plain text here, unlike InteractionRow's enum, and every linked id is nullable, so any
/// may be absent.
/// </summary>
public sealed record TodayItem(string Kind, string Title, string Detail, DateTime? DueUtc,
    Guid? LeadId, Guid? OrganisationId, Guid? DemoId, Guid? FollowUpId);

/// <summary>
/// Health is a nullable byte, so it holds 0 to 255 or nothing.
/// </summary>
public sealed record CustomerCard(Guid OrganisationId, string Code, string Name, string Product,
    string? Plan, Alnotra.Core.Common.Enums.TenantStatus Status, DateOnly? RenewsOn, DateOnly? LastPaid,
    decimal Overdue, byte? Health, string? HealthBand, int OpenCases, DateTime? LastInteractionUtc,
    string? SoldBy, IReadOnlyList<string> Alerts);
