using Alnotra.Core.Common.Results;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>The org's Grievance Officer on file - the person a person contacts when they have a concern.
/// This is the read/update side.</summary>
public sealed class GrievanceContactService
{
    /// <summary>
    /// Public string constants shared with other code. Changing either value changes the event name
    /// or default title for every caller that references it.
    /// </summary>
    public const string ChangedEvent = "grievance_contact.changed";
    public const string DefaultDesignation = "Grievance Officer";

    /// <summary>
    /// Every call reaches the gateway under the name "Class.Method", e.g.
    /// "GrievanceContactService.SetAsync". Renaming the class or a method therefore changes the
    /// operation the gateway receives. Reads pass writes: false; set and clear pass true.
    /// </summary>
    private readonly IOpsGateway _gw;
    public GrievanceContactService(IOpsGateway gw) { _gw = gw; }

    /// <summary>The current grievance officer for the org (null when never captured).</summary>
    public Task<GrievanceContact?> ForTenantAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<GrievanceContact?>(nameof(GrievanceContactService) + "." + nameof(ForTenantAsync),
               false, args: new object[] { tenantId }, ct);

    // -------------------------------------------------------------- write

    /// <summary>Record / update the grievance officer. Email is required (the way to reach the officer); phone, designation and name are optional.</summary>
    public Task<Result<GrievanceContact>> SetAsync(Guid tenantId, string? name, string? email, string? phone,
        string? designation, Guid? by, CancellationToken ct = default)
        => _gw.CallAsync<Result<GrievanceContact>>(nameof(GrievanceContactService) + "." + nameof(SetAsync),
               true, args: new object?[] { tenantId, name, email, phone, designation }, ct);

    /// <summary>Forget the grievance officer (admin "change later" path); the entrance returns to asking.</summary>
    public Task<Result> ClearAsync(Guid tenantId, CancellationToken ct = default)
        => _gw.CallAsync<Result>(nameof(GrievanceContactService) + "." + nameof(ClearAsync),
               true, args: new object[] { tenantId }, ct);
}
