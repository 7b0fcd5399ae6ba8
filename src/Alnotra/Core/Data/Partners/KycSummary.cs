using System.Collections.Generic;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>The dossier at a glance: latest status per document type, completeness and missing types.</summary>
public sealed record KycSummary(IReadOnlyDictionary<PartnerDocumentType, PartnerDocumentStatus?> Latest,
                                bool Complete, IReadOnlyList<PartnerDocumentType> Missing);
