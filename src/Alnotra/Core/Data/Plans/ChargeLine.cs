/*
 * Immutable record for one charge line, with a unit count, unit price, amount and waiver.
 */
namespace Alnotra.Core.Data.Plans;

using Alnotra.Core.Data.Entities;

public sealed record ChargeLine(
    int ChargeId,
    string Name,
    PlanChargeKind Kind,
    int Units,
    decimal UnitAmount,
    decimal Amount,
    bool Waived,
    string? WaivedReason);
