namespace Alnotra.Core.Data.Tenancy;

/// One document being filed against a tenant at registration.
/// <see cref="OrganisationLevel"/> goes to the kind's organisation row
/// rather than a branch; Number and the validity dates are the kind's
/// own fields (a GST or PAN number, a licence).
public sealed record NewTenantDocument(
    int DocumentTypeId,
    Guid FileId,
    string? Number,
    DateOnly? ValidFrom,
    DateOnly? ValidTo,
    bool OrganisationLevel);
