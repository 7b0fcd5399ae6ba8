using System;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>One KYC/registration document on a partner's dossier.</summary>
public sealed record PartnerDocumentRow(
    Guid Id,
    PartnerDocumentType Type,
    Guid FileId,
    string FileName,
    string? Number,
    PartnerDocumentStatus Status,
    string? Note,
    DateTime UploadedAtUtc,
    DateTime? VerifiedAtUtc);
