namespace Alnotra.Core.Common.Reporting;

/// <summary>
/// Betald avgift per betalning — kontoutdragets faktarad.
/// <paramref name="Source"/> är "invoice" (live) respektive "fixed"
/// (utdrag). <paramref name="Fee"/> och <paramref name="TaxOnFee"/>
/// är avgiften respektive momsen på avgiften.
/// </summary>
public sealed record PaymentFeeFact(
    System.Guid PaymentId,
    System.Guid TenantId,
    short? ProductId,
    string Purpose,            // kontonamn (purpose_display)
    string Provider,
    string MerchantReference,
    decimal Amount,            // brut, i kontovalutan
    decimal Fee,
    decimal TaxOnFee,
    string Source,             // "invoice" | "fixed"
    System.DateTime SucceededAtUtc,
    bool IsTenantOwnGateway);  // kund-eget åtkomstavtal
