using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// The slice of data a purge planning query is asked about. Whole organisation
/// or a named set of tenants. NowUtc is taken as a parameter rather than read
/// from the clock.
/// </summary>
public sealed record PurgeScope(
    Guid OrganisationId,
    IReadOnlyList<Guid> TenantIds,
    bool WholeOrganisation,
    DateTime NowUtc);
