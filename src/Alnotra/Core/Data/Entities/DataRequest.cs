using System;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A request under India's DPDP Act 2023 (access / erasure / correction / grievance).
/// Statutory: a consent manager / data principal must be able to make one and we must
/// be able to answer it within the regime's window (30 days) - anything else is a
/// compliance gap, as opposed to being merely an annoyance.
///
/// This is a CASE wearing a statutory hat. The portal already has a help-desk case
/// lifecycle (New -> Assigned -> InProgress -> AwaitingCustomer -> Resolved -> Closed)
/// with SLAs, assignment and an immutable audit trail, building a second one
/// would be the owner's cardinal sin (parallel ports). <b>CaseId</b> links this row to
/// the underlying case, which carries the who-said-what and the deadline; this row owns
/// the DPDP-specific facts (type, data scope, outcome, the evidence of having done it)
/// that belong on a request rather than on a ticket.
/// </summary>
public class DataRequest
{
    public Guid Id { get; set; }
    /// <summary>Human-readable reference; same shape as a help-desk token so the partner
    /// can quote it to the office. Null until the case is created.</summary>
    public string? TokenNumber { get; set; }
    public Alnotra.Core.Common.Enums.DataRequestType RequestType { get; set; }
    public byte SubjectType { get; set; } = 1;           // 1=Customer, 2=SalesUser
    /// <summary>
    /// Which subject ID is filled follows SubjectType: the customer for 1, the user for 2.
    /// </summary>
    public Guid? SubjectUserId { get; set; }
    public Guid? SubjectCustomerId { get; set; }
    public Guid? OrganisationId { get; set; }
    public Guid? TenantId { get; set; }
    /// <summary>What the request asks for, verbatim. For a correction this is the "what
    /// is wrong"; for an erasure it can name the specific categories to erase.</summary>
    public string? Details { get; set; }
    /// <summary>
    /// No initializer, so an unset status is the enum's zero value.
    /// </summary>
    public Alnotra.Core.Common.Enums.DataRequestStatus Status { get; set; }
    /// <summary>
    /// Must be set on create, because an unset DateTime is DateTime.MinValue. A request made on day
    /// 0 is due by day 30.
    /// </summary>
    public DateTime DueAtUtc { get; set; }
    public DateTime? CompletedAtUtc { get; set; }
    /// <summary>
    /// The deliverable behind a completed ACCESS request, pinned to a <c>core_data_file</c>
    /// row. This is NOT "where we read the data from" (that is whichever product owns the
    /// store being aggregated), hence no column named after a product's storage.
    /// Distinct from the case's own <c>CaseAttachment</c> evidence of having acted.
    /// Null until an access request is actually fulfilled.
    /// </summary>
    public Guid? ResultFileId { get; set; }
    /// <summary>
    /// Who worked the request; the case keeps its own assignee.
    /// </summary>
    public Guid? HandledBy { get; set; }
    /// <summary>
    /// Free-text outcome, separate from the case's own messages.
    /// </summary>
    public string? Resolution { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[] RowVer { get; set; } = default!;
}
