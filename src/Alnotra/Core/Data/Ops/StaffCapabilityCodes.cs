namespace Alnotra.Core.Data.Ops;

/// <summary>
/// Cross-entity staff-capability codes. A role is a coarse job title; what a reviewer may decide is a set of
/// capabilities, assigned independently of the title.
///
/// One catalogue, mirroring the <see cref="CapabilityRow"/> rows:
/// - code             stable identifier of the capability.
/// - name             the operator-facing name.
/// - appArea          the area of the console the capability belongs to.
/// - approvalAction   the approval-service action a capability gates (null when it is not approval-gated).
/// - suggest          role codes pre-ticked on the matrix.
/// - description      the operator-facing description.
/// </summary>
public static class StaffCapabilityCodes
{
    /// <summary>irreversible tenant purge at the end of an offboarding (non-negotiable).</summary>
    public const string TenantPurge = "tenant.purge";

    /// <summary>send a payment-gateway refund (non-negotiable; second approver above a threshold).</summary>
    public const string PaymentRefund = "payment.refund";

    /// <summary>grant a tenant a credit note to spend on future invoices.</summary>
    public const string CreditGrant = "credit.grant";

    /// <summary>hand-adjust a tenant message wallet (credit or debit).</summary>
    public const string WalletAdjust = "wallet.adjust";

    /// <summary>release partner commission payout batches.</summary>
    public const string PartnerPayout = "partner.payout";

    /// <summary>decertify a partner account.</summary>
    public const string PartnerDecertify = "partner.decertify";

    /// <summary>write off an unpaid invoice.</summary>
    public const string InvoiceWriteOff = "invoice.write_off";

    /// <summary>retire a product and move its tenants.</summary>
    public const string ProductRetire = "product.retire";

    /// <summary>start an assist session.</summary>
    public const string AssistStart = "assist.start";

    /// <summary>ask for, or approve, write access during an assist session.</summary>
    public const string AssistWrite = "assist.write";

    /// <summary>clear a tenant user's two-step verification so they can re-enrol.</summary>
    public const string MfaReset = "user.mfa_reset";

    /// <summary>force a tenant user to choose a new password at next sign-in.</summary>
    public const string ForcePasswordReset = "user.force_password_reset";

    /// <summary>decide approvals whose action no other capability covers (the fallback catch-all).</summary>
    public const string ApprovalsDecide = "approvals.decide";

    /// <summary>run the tamper-evident audit chain verification.</summary>
    public const string AuditVerify = "audit.verify";

    /// <summary>compute monthly uptime and grant SLA credits.</summary>
    public const string SlaCredit = "sla.credit";

    /// <summary>record restore drills, alert rules and alert sinks.</summary>
    public const string OpsManage = "ops.manage";

    /// <summary>run the automated erasure of a data principal's personal data.</summary>
    public const string PrivacyErasure = "privacy.erasure";

    /// <summary>keep the compliance registers: sub-processors, DPA acceptances and security incidents.</summary>
    public const string PrivacyRegisters = "privacy.registers";

    /// <summary>generate and download bulk payout files with full account numbers for released payout batches.</summary>
    public const string PartnerBankFile = "partner.bankfile";

    /// <summary>enter TDS challans, export Form 26Q data and upload Form 16A certificates.</summary>
    public const string PartnerTds = "partner.tds";

    /// <summary>move an organisation's credit from one partner to another (a second person approves).</summary>
    public const string PartnerAttribution = "partner.attribution";

    /// <summary>approve handing a partner account to another member of its team.</summary>
    public const string PartnerOwnerTransfer = "partner.owner_transfer";

    /// <summary>publish or take down pages and blocks of the marketing site.</summary>
    public const string SitePublish = "site.publish";

    /// <summary>break-glass: open a read-only assist session while the business has not answered (the business is told).</summary>
    public const string AssistOverride = "assist.override";

    /// <summary>an assist session that mirrors everything the owner can see (always needs the owner's explicit consent).</summary>
    public const string AssistFullMirror = "assist.full_mirror";

    /// <summary>approve or reject self-serve sign-ups held for review.</summary>
    public const string SignupReview = "signup.review";

    /// <summary>approve or reject downgrades and cancellations waiting for review.</summary>
    public const string PlanChangeReview = "plan_change.review";

    /// <summary>change an organisation's legal name, GSTIN, PAN and address.</summary>
    public const string BillingIdentityEdit = "billing.identity_edit";

    /// <summary>add a workspace limit that does not expire.</summary>
    public const string NegotiatedLimits = "plan.negotiated_limits";

    /// <summary>let a workspace keep a count it had before limits applied.</summary>
    public const string LimitBaselines = "plan.limit_baselines";

    /// <summary>hold a workspace's data longer than the product's policy before the purge.</summary>
    public const string OffboardingHoldDays = "offboarding.hold_days";

    /// <summary>set an organisation's own retention period for a data category.</summary>
    public const string TenantRetention = "privacy.tenant_retention";

    /// <summary>run the retention sweep now, instead of waiting for its schedule.</summary>
    public const string RetentionRun = "retention.run";

    /// <summary>work the dunning queue: run dunning now, retry autopay, resend notices, pause dunning, decide
    /// escalated invoices and edit the dunning steps.</summary>
    public const string BillingDunning = "billing.dunning";

    /// <summary>escalate an overdue invoice to suspending its workspace (reason required).</summary>
    public const string BillingDunningSuspend = "billing.dunning.suspend";

    /// <summary>run the money reports and receive them by e-mail.</summary>
    public const string ReportsFinance = "reports.finance";

    /// <summary>run the growth reports and receive them by e-mail.</summary>
    public const string ReportsGrowth = "reports.growth";

    /// <summary>run the product usage reports; volume only, never revenue.</summary>
    public const string ReportsUsage = "reports.usage";

    /// <summary>run the partner reports and receive them by e-mail.</summary>
    public const string ReportsPartners = "reports.partners";

    /// <summary>run the support and operations reports and receive them by e-mail.</summary>
    public const string ReportsSupport = "reports.support";

    /// <summary>run the reports that name staff members.</summary>
    public const string ReportsStaff = "reports.staff";

    /// <summary>close one business's online store with a reason and an optional end date, and release it.</summary>
    public const string CapabilityHold = "capability.hold";

    /// <summary>switch a product's online store off or back on for every business; a second staff member approves.</summary>
    public const string CapabilityPlatform = "capability.platform";

    /// <summary>
    /// Every capability code in the catalogue.
    /// </summary>
    public static IEnumerable<string> All => Catalogue.Select(c => c.code);

    /// <summary>
    /// The catalogue rows: code, name, app area, approval action (null when not approval-gated), suggested role
    /// codes and description.
    /// </summary>
    public static readonly IReadOnlyList<(string code, string name, string appArea, string? approvalAction, string[] suggest, string description)> Catalogue =
    [
        (TenantPurge, "Purge a tenant", "Customers", "tenant.purge", Array.Empty<string>(), "Run the irreversible purge at the end of an offboarding."),
        (PaymentRefund, "Refund a payment", "Billing", "payment.refund", new[] { "finance" }, "Send a refund to the payment gateway; large refunds need a second person."),
        (CreditGrant, "Grant a tenant credit", "Billing", "credit.grant", new[] { "finance" }, "Give an organisation credit it can spend on future invoices."),
        (WalletAdjust, "Adjust a message wallet", "Billing", "wallet.adjust", new[] { "finance" }, "Add or remove message credit by hand."),
        (InvoiceWriteOff, "Write off an invoice", "Billing", "invoice.write_off", new[] { "finance" }, "Write off an unpaid invoice."),
        (PartnerPayout, "Pay a partner", "Partners", "partner.payout", new[] { "finance" }, "Approve and release partner commission payouts."),
        (PartnerDecertify, "Decertify a partner", "Partners", "partner.decertify", new[] { "partnermanager" }, "Withdraw a partner's certification."),
        (ProductRetire, "Retire a product", "Products", "product.retire", Array.Empty<string>(), "Retire a product and move its tenants."),
        (AssistStart, "Start an assist session", "Customers", null, new[] { "support" }, "Enter a workspace with the owner's consent (read-only)."),
        (AssistWrite, "Assist with changes", "Customers", "assist.write", new[] { "support" }, "Ask for, or approve, write access during an assist session."),
        (MfaReset, "Clear a user's two-step verification", "Security", "user.mfa_reset", new[] { "support" }, "Remove a tenant user's authenticator so they can enrol again."),
        (ForcePasswordReset, "Force a password reset", "Security", null, new[] { "support" }, "Make a tenant user choose a new password at their next sign-in."),
        (ApprovalsDecide, "Decide other approvals", "Approvals", null, Array.Empty<string>(), "Decide approval requests whose action no other capability covers."),
        (AuditVerify, "Verify the audit chain", "Audit", null, new[] { "support" }, "Run a verification of the tamper-evident audit chain."),
        (SlaCredit, "Grant SLA credits", "Operations", null, new[] { "finance" }, "Compute monthly uptime and grant SLA credits."),
        (OpsManage, "Manage operations records", "Operations", null, new[] { "support" }, "Record restore drills, alert rules and alert sinks."),
        (PrivacyErasure, "Fulfil erasure requests", "Privacy", null, new[] { "support" }, "Run the automated erasure of a data principal's personal data."),
        (PrivacyRegisters, "Keep the compliance registers", "Privacy", null, new[] { "support" }, "Sub-processors, DPA acceptances and security incidents."),
        (PartnerBankFile, "Make partner bank payout files", "Partners", null, new[] { "finance" }, "Generate and download NEFT/RTGS bulk files with full account numbers for released payout batches."),
        (PartnerTds, "Keep partner TDS records", "Partners", null, new[] { "finance" }, "Enter TDS challans, export Form 26Q data and upload TRACES Form 16A certificates."),
        (PartnerAttribution, "Reassign a partner attribution", "Partners", "partner.attribution", new[] { "partnermanager" }, "Move an organisation's credit from one partner to another (a second person approves)."),
        (PartnerOwnerTransfer, "Approve a partner owner transfer", "Partners", "partner.owner_transfer", new[] { "partnermanager" }, "Hand a partner account to another member of its team."),
        (SitePublish, "Publish the website", "Content", null, new[] { "sales" }, "Publish or take down pages and blocks of the marketing site (C48)."),
        (AssistOverride, "Override a pending assist request", "Customers", null, Array.Empty<string>(), "Break-glass: open a read-only assist session of at most 15 minutes while the business has not answered (the business is told)."),
        (AssistFullMirror, "Assist with the FullMirror scope", "Customers", null, Array.Empty<string>(), "Open an assist session that mirrors everything the owner can see (always needs the owner's explicit consent)."),
        (SignupReview, "Review held sign-ups", "Customers", null, new[] { "sales", "support" }, "Approve or reject self-serve sign-ups held for review (C73)."),
        (PlanChangeReview, "Decide plan-change requests", "Billing", null, new[] { "finance" }, "Approve or reject downgrades and cancellations waiting for review (C73)."),
        (BillingIdentityEdit, "Edit legal and billing identity", "Billing", null, new[] { "finance" }, "Change an organisation's legal name, GSTIN, PAN and address (C73)."),
        (NegotiatedLimits, "Give permanent negotiated limits", "Billing", null, new[] { "finance" }, "Add a workspace limit that does not expire (C73)."),
        (LimitBaselines, "Set grandfathered limit baselines", "Billing", null, new[] { "finance" }, "Let a workspace keep a count it had before limits applied (C73)."),
        (OffboardingHoldDays, "Set an offboarding's retention hold", "Customers", null, Array.Empty<string>(), "Hold a workspace's data longer than the product's policy before the purge (C73)."),
        (TenantRetention, "Set a workspace's retention", "Privacy", null, new[] { "support" }, "Give a workspace its own retention period for a data category (C73)."),
        (RetentionRun, "Run the retention sweep now", "Privacy", "retention.run", new[] { "support" }, "Start Alnotra's retention sweep by hand; a real run needs a second person (C73)."),
        (BillingDunning, "Work the dunning queue", "Billing", null, new[] { "finance" }, "Run dunning now, retry autopay, resend notices, pause dunning, decide escalated invoices and edit the dunning steps."),
        (BillingDunningSuspend, "Suspend for non-payment", "Billing", null, Array.Empty<string>(), "Escalate an overdue invoice to suspending its workspace (reason required)."),
        (ReportsFinance, "Run money reports", "Reports", null, new[] { "finance" }, "MRR, movements, churn and retention, plan mix, margin, dunning, collections and ageing; receive them by e-mail."),
        (ReportsGrowth, "Run growth reports", "Reports", null, new[] { "finance", "sales" }, "Sign-ups and trial conversion, sources, trials, onboarding and channel mix; receive them by e-mail."),
        (ReportsUsage, "Run product usage reports", "Reports", null, new[] { "finance", "sales", "support" }, "Product usage volume (orders, bookings, API traffic, messages); volume only, never revenue."),
        (ReportsPartners, "Run partner reports", "Reports", null, new[] { "finance", "partnermanager" }, "Partner performance, commission liability and partner channel reports; receive them by e-mail."),
        (ReportsSupport, "Run support and operations reports", "Reports", null, new[] { "support" }, "Tickets, SLA, support load, messaging, payment gateway and integration health; receive them by e-mail."),
        (ReportsStaff, "Run staff performance reports", "Reports", null, Array.Empty<string>(), "Reports that name staff members (onboarding capacity, support by agent, pipeline by owner)."),
        (CapabilityHold, "Hold a workspace's online store", "Customers", null, new[] { "support" }, "Close one business's online store with a reason and an optional end date, and release it (C121)."),
        (CapabilityPlatform, "Switch the online store for every business", "Products", "capability.platform", new[] { "support" }, "Switch a product's online store off or back on for every business; a second staff member approves (C121)."),
    ];

}
