/*
 * Holds three integer counts for an add-on term run: renewed, lapsed and ended.
 */
namespace Alnotra.Core.Data.Plans;

public sealed record AddOnTermRun(int Renewed, int Lapsed, int Ended);
