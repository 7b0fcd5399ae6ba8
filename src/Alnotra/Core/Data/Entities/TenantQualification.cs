namespace Alnotra.Core.Data.Entities;

// ───────────────────────── TenantQualification ─────────────────────────
// A tenant (OrganisationId) crossed the bar for a product + milestone, in a
// given unit — the business fact "this org qualified for 8 GmbX milestones",
// the figure a partner / customer sees. This is NOT the finance rollup named
// in CreditMilestonePipeline.md (that is the internal ledger, future work):
// the milestone crossing is the credit TRIGGER; this row records the
// qualification itself. Finance is wholly separate — no money is computed,
// owed, or paid here, and this table has no payout foreign key.
//
// A portal widget counts these rows by (partner, unit) and Plans
// supplies the unit as the partner's authoritative Tier — tenants promoted
// under a retired tier simply no longer count, the tier being their CURRENT
// one. Idempotent: at most one row per (tenant, product, milestone, unit).

public class TenantQualification
{
    /// <summary>
    /// Holds the OrganisationId. Together with ProductId, Milestone and UnitCode it forms the key,
    /// so reporting the same crossing again does not add a second row.
    /// </summary>
    public Guid TenantId { get; set; }
    public short ProductId { get; set; }
    /// <summary>
    /// Part of the key and compared as written, so a differently spelled milestone creates a
    /// separate row.
    /// </summary>
    public string Milestone { get; set; } = null!;
    // ''-default chosen with Postgres in mind: the (TenantId, ProductId,
    // Milestone, UnitCode) primary key can't hold a nullable column, and
    // one-shot milestones have no quantity to put there.
    public string UnitCode { get; set; } = "";

    // When the milestone fell, per the systems of record when known —
    // otherwise when the product reported it.
    public DateTime QualifiedAtUtc { get; set; }
    // When this system learned of it — drives the ingestion cursor.
    public DateTime ReportedAtUtc { get; set; }
}
