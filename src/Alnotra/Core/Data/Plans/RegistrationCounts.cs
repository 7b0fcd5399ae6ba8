/*
 * Immutable record of three counts: items added, updated and left unchanged.
 */
namespace Alnotra.Core.Data.Plans;

public sealed record RegistrationCounts(
    int Added,
    int Updated,
    int Unchanged);
