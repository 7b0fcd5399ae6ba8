using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners
{
    /// <summary>One product line in a partner's customer book with a Partner - what it is
    /// and where commissioning stands (Go-Live Gate). A customer may be
    /// commissioning on one product and active on another.</summary>
    /// <param name="Product">Odareson | RPOS.</param>
    /// <param name="Name">The organisation's name on that product.</param>
    /// <param name="Status">Commissioning (Running) | Live (GoLive) | Frozen (Suspended).</param>
    public sealed record PartnerWorkspace(
        string Product,
        string Name,
        TenantStatus Status);

    /// <summary>One row in a partner's customer book. Renewal inference + payment status.</summary>
    /// <param name="Code">The customer's org code (client-visible).</param>
    /// <param name="Name">The organisation's name.</param>
    /// <param name="Workspaces">Every workspace this customer holds.</param>
    /// <param name="LastPaid">UpdatedAt of the most recent Paid invoice; absent if none.</param>
    /// <param name="RenewsOn">LastPaid + 12 months; absent when LastPaid is absent.</param>
    public sealed record PartnerCustomerRow(
        string Code,
        string Name,
        IReadOnlyList<PartnerWorkspace> Workspaces,
        DateOnly? LastPaid,
        DateOnly? RenewsOn,
        Guid OrganisationId = default);

    /// <summary>A per-org wire shape for the servicing batch.
    /// Hosted builds map the ops-ledger projection to this before calling
    /// <see cref="Alnotra.Core.Data.Partners.PartnerRenewalQuery"/>.</summary>
    /// <param name="OrganisationId">The org's id - also used for the <c>WorthACallRow</c>.</param>
    /// <param name="Plan">The tenant's plan (client-visible).</param>
    /// <param name="Mrr">Monthly recurring revenue in the reference currency.</param>
    /// <param name="PaymentState">Healthy | Dunning | GraceLocked | Soft | Hard.</param>
    /// <param name="DaysOverdue">Non-negative days past due; absent when not overdue.</param>
    /// <param name="AmountOverdue">Outstanding collectible amount.</param>
    /// <param name="Commissioning">Inside the commissioning window.</param>
    /// <param name="CommissionEndsAtUtc">Absent when not commissioning.</param>
    /// <param name="StillActive">Recent agent activity. Drives the LOOK path in MRED logic.</param>
    public sealed record ServicedFacts(
        Guid OrganisationId,
        string Plan,
        decimal Mrr,
        string PaymentState,
        int? DaysOverdue,
        decimal AmountOverdue,
        bool Commissioning,
        DateTime? CommissionEndsAtUtc,
        bool StillActive);

    /// <summary>A single renewal-risk row. Carries just enough for the partner's capacity
    /// and a failing check-up.</summary>
    /// <param name="OrganisationId">Never reaches the WIRE shape; hosted users see <c>Code</c>.</param>
    /// <param name="Code">The org's code (5-digit, client-visible).</param>
    /// <param name="Name">Not currently projected in the table.</param>
    /// <param name="DaysOverdue">Non-negative when present.</param>
    /// <param name="AmountOverdue">Outstanding collectible amount.</param>
    /// <param name="OutstandingSteps">Commissioning steps still open. May be empty.</param>
    public sealed record WorthACallRow(
        Guid OrganisationId,
        string Code,
        string Name,
        int? DaysOverdue,
        decimal AmountOverdue,
        IReadOnlyList<string> OutstandingSteps);

    /// <summary>Tunable TDS/GST rates + thresholds.</summary>
    public sealed class PartnerOptions
    {
        /// <summary>
        /// This is the configuration section name for these settings. It must match the section key
        /// used in configuration.
        /// </summary>
        public const string SectionName = "Partners";

        /// <summary>
        /// Rates are whole percentages, not fractions: 2 means 2 percent, so 50000 yields 50000 * 2
        /// / 100 = 1000. Any code that applies them must divide by 100. Decimal keeps the money
        /// arithmetic exact. These values stay in force unless something sets the properties.
        /// </summary>
        public decimal TdsPercent { get; set; } = 2m;
        /// <summary>
        /// This uses the same whole-percentage scale, so 18 on 1000 gives 180.
        /// </summary>
        public decimal GstPercent { get; set; } = 18m;
        /// <summary>
        /// This is a yearly amount in the same currency units as the amounts compared with it, not
        /// a percentage.
        /// </summary>
        public decimal TdsThresholdPerYear { get; set; } = 20000m;
        /// <summary>
        /// This uses the same percentage scale. At the default of 20, the same 50000 yields 10000,
        /// ten times the standard 2 percent.
        /// </summary>
        public decimal NoPanTdsPercent { get; set; } = 20m;
    }
}
