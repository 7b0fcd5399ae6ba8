/*
 * Immutable value that pairs a decimal Mrr amount with an optional plan id.
 */
namespace Alnotra.Core.Data.Content;

public readonly record struct MrrPoint(decimal Mrr, int? PlanId);
