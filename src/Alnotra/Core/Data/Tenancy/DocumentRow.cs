using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

/// <summary>One row of the per-organisation document list: the document with its type labels resolved
/// and its file, validity and review state.</summary>
public sealed record DocumentRow(
    System.Guid Id,
    int TypeId,
    string? TypeCode,
    string? TypeName,
    bool OrganisationLevel,
    System.Guid FileId,
    string FileName,
    string? Number,
    System.DateOnly? ValidFrom,
    System.DateOnly? ValidTo,
    TenantDocumentStatus Status,
    System.DateTime UploadedAtUtc,
    System.DateTime? VerifiedAtUtc,
    string? RejectReason);
