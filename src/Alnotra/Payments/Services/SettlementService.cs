/*
 * Exposes the longest reconciliation span, in days, as a constant.
 */
namespace Alnotra.Payments.Services;

public sealed class SettlementService
{
    public const int MaxReconcileDays = 92;
}
