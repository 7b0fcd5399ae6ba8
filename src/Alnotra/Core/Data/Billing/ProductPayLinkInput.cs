namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Plain params for issuing a standing payment link.
/// </summary>
public sealed record ProductPayLinkInput(
    Guid TenantId,
    string Reference,
    string Purpose,
    decimal Amount,
    string? Description,
    string? CustomerName,
    string? CustomerPhone,
    string? CustomerEmail,
    IReadOnlyDictionary<string, string>? Metadata,
    int? ValidDays);
