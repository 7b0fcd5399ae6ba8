/*
 * Empty sealed class that carries nothing but its AlnotraDb attribute.
 */
namespace Alnotra.Core.Data;

using Alnotra.Ops.Contracts.Data.Attributes;

[AlnotraDb("alnotra_core", "shared")]
public sealed class AlnotraCoreDbContext
{
}
