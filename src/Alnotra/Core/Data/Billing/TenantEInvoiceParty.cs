namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Tax and address details of a tenant as a party on an electronic invoice.
/// </summary>
public sealed record TenantEInvoiceParty
{
    /// <summary>
    /// Required, so every initializer must set it or the code will not compile.
    /// </summary>
    public required string Gstin { get; init; }
    /// <summary>
    /// Defaults to empty rather than null when no legal name is given.
    /// </summary>
    public string LegalName { get; init; } = "";
    public string? TradeName { get; init; }
    public string? Address1 { get; init; }
    public string? Address2 { get; init; }
    public string? Location { get; init; }
    public string? Pin { get; init; }
    public string? StateCode { get; init; }
}
