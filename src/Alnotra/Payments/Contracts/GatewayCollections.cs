/*
 * Immutable record types carrying gateway diagnostics: per-step outcomes with elapsed
 * milliseconds, and an overview that groups accounts, 24-hour webhook counts, recent webhooks and
 * warnings.
 */
namespace Alnotra.Payments.Contracts;

public sealed record DiagnosticStep(
    string Step,
    string Outcome,
    string Summary,
    string? Detail,
    string? Reference,
    int ElapsedMilliseconds);

public sealed record DiagnosticsOverview(
    IReadOnlyList<GatewayAccountView> Accounts,
    IReadOnlyDictionary<string, int> WebhooksLast24Hours,
    IReadOnlyList<WebhookLogView> RecentWebhooks,
    IReadOnlyList<string> Warnings);
