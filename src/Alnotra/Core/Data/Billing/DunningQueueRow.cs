using System;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// One row per slated unpaid invoice in the dunning queue: identity and
/// tenancy, amounts and due date, notice history, next step, autopay state,
/// escalation, decision and pause details.
/// </summary>
public sealed record DunningQueueRow(
    Guid InvoiceId,
    string InvoiceNumber,
    Guid OrganisationId,
    string Organisation,
    string OrganisationCode,
    Guid? TenantId,
    string Workspace,
    short? ProductId,
    string Product,
    TenantStatus? TenantStatus,
    string ReadOnlyReason,
    decimal GrandTotal,
    decimal AmountDue,
    DateOnly DueDate,
    int DaysOverdue,
    int NoticesApplied,
    string? LastStep,
    DateTime? LastAppliedAtUtc,
    string? LastOutcome,
    string? LastDeliveryStatus,
    string? NextStep,
    DateOnly? NextStepOn,
    string AutopayState,
    string? LastAutopayFailure,
    DateTime? NextAutopayRetryUtc,
    DateTime? EscalatedAtUtc,
    string Escalation,
    string Decision,
    DateOnly? PausedUntil,
    string? PauseReason);
