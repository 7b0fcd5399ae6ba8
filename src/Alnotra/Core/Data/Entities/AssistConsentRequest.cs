using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A request for consent: a STAFF viewing request or a PARTNER grant request. Both land on
/// the customer's in-product Assist page, decided by an Assist Administrator.
/// </summary>
[Table("AssistConsentRequests", Schema = CoreTables.Schema)]
public class AssistConsentRequest
{
    [Key]
    public Guid Id { get; set; }

    /// <summary>
    /// Defaults to Staff. PartnerId is filled only for a Partner request.
    /// </summary>
    public AssistRequestKind Kind { get; set; } = AssistRequestKind.Staff;

    /// <summary>The customer organisation.</summary>
    public Guid OrganisationId { get; set; }

    /// <summary>The customer tenant the view starts in.</summary>
    public Guid? TenantId { get; set; }

    /// <summary>Product context.</summary>
    public short? ProductId { get; set; }

    /// <summary>The requesting partner, Kind = Partner only.</summary>
    public Guid? PartnerId { get; set; }

    /// <summary>
    /// The staff user or partner agent who asked.
    /// </summary>
    public Guid RequestedBy { get; set; }

    /// <summary>Asks for write access too.</summary>
    public bool WantWrite { get; set; }

    /// <summary>The scope being asked for.</summary>
    public string? ScopeCode { get; set; }

    /// <summary>Further permission codes beyond the scope.</summary>
    public string? ExtraPermissions { get; set; }

    /// <summary>
    /// The length of access asked for, in hours.
    /// </summary>
    public int Hours { get; set; }

    public string? Reason { get; set; }

    /// <summary>
    /// Starts Pending. DecidedBy, DecidedAtUtc and DecisionNote stay null until a decision.
    /// </summary>
    public AssistRequestStatus Status { get; set; } = AssistRequestStatus.Pending;

    public Guid? DecidedBy { get; set; }

    public DateTime? DecidedAtUtc { get; set; }

    public string? DecisionNote { get; set; }

    /// <summary>The consent the approval issued.</summary>
    public Guid? ConsentId { get; set; }

    /// <summary>The session started from this request, if any.</summary>
    public Guid? SessionId { get; set; }

    /// <summary>
    /// The request has its own answer deadline in ExpiresAtUtc, apart from the expiry of any
    /// consent it yields.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }

    /// <summary>The request expires unanswered at this instant.</summary>
    public DateTime ExpiresAtUtc { get; set; }
}
