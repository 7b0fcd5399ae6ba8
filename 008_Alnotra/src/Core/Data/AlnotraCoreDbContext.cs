namespace Alnotra.Core.Data;

using Alnotra.Core.Common.Domain.Subscription;
using Alnotra.Ops.Contracts.Data.Attributes;
using Alnotra.Ops.Contracts.Data.Core;
using Alnotra.Ops.Contracts.Data.ReferenceData;

/// <summary>
/// This context has no members, so the attribute's two arguments are all that set it apart.
/// </summary>
[AlnotraDb("alnotra_core", "shared")]
public sealed class AlnotraCoreDbContext
{
}
