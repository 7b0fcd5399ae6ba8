using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Read-model view for <c>GetDunningNoticesQuery</c> — one applied
/// <c>DunningPolicyStep</c> row per case, with eager-loaded step template.
/// </summary>
/// <param name="StepId">PK of the applied <c>DunningPolicyStep</c>.</param>
/// <param name="DaysFromDue"><c>Step.DaysFromDue</c>, eager-loaded.</param>
/// <param name="Action">
/// <c>Step.Action</c>, eager-loaded.
/// </param>
/// <param name="TemplateCode">
/// <c>Step.TemplateCode</c>, eager-loaded.
/// </param>
/// <param name="AppliedAtUtc">Body: <c>AppliedAt</c>.</param>
/// <param name="Sent">Body: <c>Sent</c>.</param>
/// <param name="Outcome">Body: <c>Outcome</c>.</param>
/// <param name="DeliveryStatus">Body: <c>DeliveryStatus</c>.</param>
/// <param name="DeliveredAtUtc">Body: <c>DeliveredAt</c>.</param>
public sealed record DunningNoticeView(
    int StepId,
    short? DaysFromDue,
    DunningAction? Action,
    string? TemplateCode,
    DateTime AppliedAtUtc,
    bool Sent,
    string? Outcome,
    string? DeliveryStatus,
    DateTime? DeliveredAtUtc);
