namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Taxpayer GST e-invoicing for a tenant's own business.
/// </summary>
public sealed class TenantEInvoiceService
{
    /// <summary>Maximum number of attempts.</summary>
    public const int MaxAttempts = 8;
}

/// <summary>
/// With Tolerance 1, line totals 100.50 against assessable value 101.00 (difference 0.50) count as
/// a match.
/// </summary>
public static class TenantEInvoicePayload
{
    /// <summary>Max line-item / assessable-value difference treated as a match.</summary>
    public static readonly decimal Tolerance = 1m;

    /// <summary>Payload ceiling (1,000 line items).</summary>
    public const int MaxItems = 1000;
}
