namespace Alnotra.Core.Data.Partners;

/// <summary>
/// What the yearly TDS threshold is measured against; by default the partner's whole aggregate
/// for the year.
/// </summary>
public enum TdsThresholdBasis : byte
{
    WholeAggregate = 1,
}
