using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Tenancy;

namespace Alnotra.Core.Application.Documents;

/// <summary>
/// A tenant's documents panel in one read: the kept document versions (newest first), the
/// documents its kinds require and it has not supplied, and the kinds on its business profile.
/// </summary>
public sealed record TenantDocumentOverview(
    IReadOnlyList<DocumentRow> Documents,
    IReadOnlyList<MissingDocument> Missing,
    IReadOnlyList<DocumentType> Types);
