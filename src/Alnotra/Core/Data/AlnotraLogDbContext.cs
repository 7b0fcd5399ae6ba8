/*
 * Empty sealed class whose AlnotraDb attribute takes alnotra_log and log.
 */
namespace Alnotra.Core.Data;

using Alnotra.Ops.Contracts.Data.Attributes;

[AlnotraDb("alnotra_log", "log")]
public sealed class AlnotraLogDbContext
{
}
