/*
 * Declares immutable records for gateway operations: a logged-webhook view, signature-test input,
 * webhook-simulation and test-charge requests, and a test-charge result. The two record classes
 * use init-only properties with defaults, so callers set just the fields they need.
 */
namespace Alnotra.Payments.Contracts;

public sealed record WebhookLogView(
    long Id,
    Guid? GatewayAccountId,
    Guid? TenantId,
    string Provider,
    string EventType,
    string? ProviderEventName,
    string EventDisposition,
    string? GatewayTransactionId,
    decimal? Amount,
    Guid? PaymentId,
    string Status,
    string? RejectReason,
    string? SourceIp,
    DateTime ReceivedAtUtc,
    DateTime? ProcessedAtUtc);

public sealed record SignatureTestRequest(
    string RawBody,
    string? SignatureHeader);

public sealed record WebhookSimulationRequest
{
    public Guid? PaymentId { get; init; }
    public decimal? Amount { get; init; }
    public bool SimulateFailure { get; init; }
    /// <summary>
    /// Defaults to true, so a simulation is a dry run unless the caller sets this to false.
    /// </summary>
    public bool DryRun { get; init; } = true;
}

public sealed record TestChargeRequest
{
    /// <summary>
    /// Defaults to 1.00 when the caller leaves it unset.
    /// </summary>
    public decimal Amount { get; init; } = 1.00m;
    public string? CustomerEmail { get; init; }
    public string? CustomerPhone { get; init; }
}

public sealed record TestChargeResult(
    DiagnosticStep Step,
    string? Token,
    string? GatewayTransactionId,
    ClientAction ClientAction);
