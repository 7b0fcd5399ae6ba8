using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>Query for the organisations list. <see cref="Q"/> is searched against name and number
/// (the “one search field” every manager asked to keep).</summary>
public sealed record OrgQuery(string? Q = null, OrganisationStatus? Status = null, short? ProductId = null,
    string Sort = "created", bool Desc = true, int Page = 1, int PageSize = 25);
