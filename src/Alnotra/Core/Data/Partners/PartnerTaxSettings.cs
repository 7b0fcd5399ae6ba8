/*
 * Groups partner TDS and GST percentages with the yearly threshold and its basis, plus the dotted
 * configuration key for each setting. Basis defaults to WholeAggregate when omitted.
 */
namespace Alnotra.Core.Data.Partners;

public sealed record PartnerTaxSettings(decimal TdsPercent, decimal ThresholdPerYear, decimal NoPanTdsPercent, decimal GstPercent, TdsThresholdBasis Basis = TdsThresholdBasis.WholeAggregate)
{
    public const string TdsPercentKey = "partners.tds.percent";
    public const string ThresholdKey = "partners.tds.thresholdPerYear";
    public const string NoPanKey = "partners.tds.noPanPercent";
    public const string GstPercentKey = "partners.gst.percent";
    public const string ThresholdBasisKey = "partners.tds.thresholdBasis";
}
