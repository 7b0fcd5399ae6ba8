using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Entities;

// SourcePartnerId on ProductOrderRequests is reset at signup, AFTER the product is
// already paid, with none of that history anywhere queryable. A monthly aggregation
// was never going to recover it. This is the table every per-event check already
// wished it had.
//
// Survives legacy-snapshot retirement: referral attribution is not
// a snapshot. Its job, once that retires, is to decide which partner *should* be
// attributed — direct sale, or which partner an agent acts for — until then it
// isn't even synchronised.
//
// Direct: db_alnotra_client.Users.ReferralCode → the partner that code resolves to
// (Consultant users carry the owning partner's code), anchored to the org's
// InsertDateTime. Every converted row is a DIRECT partner — the referral-partner
// concept was removed together with the public referral UI.
//
// Attribution, partner-assignment: EndedAtUtc NULL = current. Switching
// is two-phase — RequestAgencyChange inserts the replacement (auto-superseding
// the current) and files an approval; only the grant (TransferPartnerAttributionCommand)
// closes the old row. A new row inserted by a plain event-time handler supersedes
// the current one — and if that lands out of the original order, the set is rebuilt
// from THE PRODUCT'S OWN LEDGER and the order handler re-run. No count of trips
// substitutes for looking at what actually happened.
public class PartnerAttribution
{
    public long Id { get; set; }
    public Guid OrganisationId { get; set; }
    public Guid PartnerId { get; set; }
    public AttributionSource Source { get; set; }

    /// <summary>
    /// Direct rows are anchored to the organisation's InsertDateTime, so StartedAtUtc can be
    /// earlier than the row's own insert.
    /// </summary>
    public DateTime StartedAtUtc { get; set; }
    /// <summary>
    /// Between an agency-change request and its grant, the old row is still open here. Use
    /// SupersededById to tell it apart from its replacement.
    /// </summary>
    public DateTime? EndedAtUtc { get; set; }
    /// <summary>
    /// Points to the PartnerAttribution row that replaced this one. It is null while nothing has
    /// replaced it.
    /// </summary>
    public long? SupersededById { get; set; }

    public string? Reason { get; set; }
    public Guid? RecordedBy { get; set; }          // the admin who assigned/approved; NULL for event-time rows
    public Guid? ApprovalRequestId { get; set; }   // historical AGENCY_CHANGE request, if any
}
