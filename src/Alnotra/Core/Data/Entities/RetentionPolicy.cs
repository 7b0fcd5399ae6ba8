namespace Alnotra.Core.Data.Entities;

/// <summary>
/// How long each category of data is kept, and what to do when that runs out.
/// A policy table, NOT constants in code: retention periods change (a regulator
/// shortens or lengthens one, a legal hold rules out purging) and that must be an
/// update, not a deploy.
///
/// <b>ActionType = Anonymize, not Delete, almost everywhere.</b> Portal operational
/// data is referenced by other tables (a case points at a tenant; an audit row
/// outlives both) and has no business retaining a NAME. Anonymising the personal
/// fields while keeping the linking ID preserves the counts and the foreign keys,
/// which is what the finance and audit trail actually need. Deleting the rows would
/// break referential integrity somewhere we cannot see.
/// </summary>
public class RetentionPolicy
{
    public int Id { get; set; }
    /// <summary>
    /// This is the storage identity. DisplayName may change, but this key should not.
    /// </summary>
    public string DataCategory { get; set; } = default!;
    /// <summary>
    /// Days: eight years is 2922, counting two leap days. With MinimumDays 90 and RetentionDays 30,
    /// nothing under 90 days old is actioned.
    /// </summary>
    public int RetentionDays { get; set; }
    public Alnotra.Core.Common.Enums.RetentionAction ActionType { get; set; }
    /// <summary>The citation: which law, which section, which clause of our own T&amp;Cs.
    /// Written down because "we keep it for 8 years" is only defensible if we can say
    /// WHY 8 and which statute sets the floor.</summary>
    public string? LegalBasis { get; set; }
    /// <summary>
    /// No initializer, so a new policy is inactive until switched on.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// The product whose run this policy belongs to.
    /// Null = a script-managed orphan: no workspace lists it, no run event from
    /// any product resolves it, and the guarded sweep keeps the pre-claim
    /// behaviour. A grid / UI edit seeds it from the REQUEST ROUTE only, never
    /// the token (the shared runner normalizes tokens).
    /// </summary>
    public short? ProductId { get; set; }

    /// <summary>Stakeholder-facing label for the grid (the data_category token
    /// stays the storage identity). Null = the grid falls back to the token.</summary>
    public string? DisplayName { get; set; }

    /// <summary>
    /// Platform floor (days): the sweep never actions data younger than this,
    /// whatever RetentionDays says. Null = no floor. Operative only once a
    /// grid / UI edit seeds it from the commercially agreed guarantee (the
    /// behavioral-export window): until then the sweep keeps the
    /// pre-claim global-floor behaviour, so no product is overstated by a
    /// V-N+2 release.
    /// </summary>
    public int? MinimumDays { get; set; }

    /// <summary>Legal citation for MinimumDays (mirrors LegalBasis). Null alongside it.</summary>
    public string? MinimumBasis { get; set; }
}
