namespace Alnotra.Core.Data.Entities;

// The enums of the entity rows. Each is byte-backed and its number is the stored code, so a new
// member takes a new number. Where the app names no member of an enum, it only carries the code
// the server sends.

/// <summary>
/// Which enforcement surface takes an add-on's granted limits: Feature is runtime enforcement,
/// Assist ingress scale, DrMode standby pricing.
/// </summary>
public enum AddOnKind : byte
{
    Feature = 1,
    Assist = 2,
    DrMode = 3,
}

/// <summary>
/// Where an alert goes: an email address, an SMS number or a webhook URL.
/// </summary>
public enum AlertSinkKind : byte
{
    Email = 1,
    Sms = 2,
    Webhook = 3,
}

/// <summary>
/// Where a two-person approval request stands.
/// </summary>
public enum ApprovalStatus : byte
{
    Pending = 1,
}

/// <summary>
/// When an assist session needs the customer's consent first.
/// </summary>
public enum AssistConsentPolicy : byte
{
    NotRequired = 1,
    RequiredForWrite = 2,
}

/// <summary>
/// What an assisting partner may do in the customer's workspace.
/// </summary>
public enum AssistMode : byte
{
    ReadOnly = 1,
}

/// <summary>
/// Who asked the customer for assist consent.
/// </summary>
public enum AssistRequestKind : byte
{
    Staff = 1,
    Partner = 2,
}

/// <summary>
/// Where an assist-consent request stands; a Pending one is open until it expires.
/// </summary>
public enum AssistRequestStatus : byte
{
    Pending = 1,
}

/// <summary>
/// How a workspace came to be attributed to a partner.
/// </summary>
public enum AttributionSource : byte
{
}

/// <summary>
/// What an audit-chain checkpoint records.
/// </summary>
public enum AuditCheckpointKind : byte
{
}

/// <summary>
/// How one automatic charge attempt ended.
/// </summary>
public enum AutopayAttemptStatus : byte
{
}

/// <summary>
/// How one backup run ended.
/// </summary>
public enum BackupOutcome : byte
{
}

/// <summary>
/// The overall backup state an operator sees.
/// </summary>
public enum BackupPosture : byte
{
}

/// <summary>
/// The event a partner bounty rule pays on.
/// </summary>
public enum BountyTrigger : byte
{
}

/// <summary>
/// The kind of a partner ledger line; anything else reads as Commission.
/// </summary>
public enum CommissionKind : byte
{
    Commission = 1,
    Bounty = 2,
    Clawback = 3,
    Recredit = 4,
}

/// <summary>
/// Which catalogue row a currency price belongs to: a plan's cycle price, a flat add-on or a
/// tiered add-on's units.
/// </summary>
public enum CurrencyPriceKind : byte
{
    Plan = 1,
    AddOn = 2,
    AddOnTier = 3,
}

/// <summary>
/// What a downgrade does when usage is over the target plan's limits.
/// </summary>
public enum DowngradeOverLimitAction : byte
{
}

/// <summary>
/// What a restore drill restores.
/// </summary>
public enum DrillKind : byte
{
}

/// <summary>
/// A restore drill's verdict.
/// </summary>
public enum DrillOutcome : byte
{
}

/// <summary>
/// Where an e-invoice stands with the tax portal.
/// </summary>
public enum EInvoiceStatus : byte
{
}

/// <summary>
/// How far a practice is engaged with a client workspace.
/// </summary>
public enum EngagementLevel : byte
{
}

/// <summary>
/// Where a grievance contact comes from; a Tenant contact was nominated by the workspace.
/// </summary>
public enum GrievanceContactSource : byte
{
    Tenant = 1,
}

/// <summary>
/// How a staff member sees a customer's workspace.
/// </summary>
public enum ImpersonationMode : byte
{
    ViewAs = 1,
}

/// <summary>
/// Who opened an incident: staff, or a probe that saw the fault.
/// </summary>
public enum IncidentSource : byte
{
    Staff = 1,
    Probe = 2,
}

/// <summary>
/// Where a workspace's integration stands.
/// </summary>
public enum IntegrationState : byte
{
}

/// <summary>
/// Where a workspace linked to a subscription stands.
/// </summary>
public enum LinkedWorkspaceStatus : byte
{
}

/// <summary>
/// Where a daily workspace metric came from: a product's own reading, or a workspace level
/// derived from them (ProductId 0).
/// </summary>
public enum MetricSource : byte
{
    Product = 1,
    Derived = 2,
}

/// <summary>
/// Who an organisation makes use two-step sign-in, from nobody to everyone; each level covers
/// more people than the one before.
/// </summary>
public enum MfaRequirement : byte
{
    None = 0,
    Owners = 1,
    PowerHolders = 2,
    OwnersAndAdmins = 3,
    Everyone = 4,
}

/// <summary>
/// What happens to a workspace that does not pay.
/// </summary>
public enum NonPaymentMode : byte
{
}

/// <summary>
/// What an offboarding closes.
/// </summary>
public enum OffboardingScope : byte
{
}

/// <summary>
/// The stages an offboarding or owner closure moves through.
/// </summary>
public enum OffboardingStage : byte
{
    Proposed = 1,
    Initiated = 2,
    Approved = 3,
    Confirmed = 4,
    CoolingOff = 5,
    Started = 6,
    Held = 7,
    ReadOnly = 8,
    Running = 9,
    Exported = 10,
    Purging = 11,
    Purged = 12,
    Done = 13,
}

/// <summary>
/// Who asked for an offboarding.
/// </summary>
public enum OffboardingVia : byte
{
    Owner = 1,
}

/// <summary>
/// Where a transfer of organisation ownership stands.
/// </summary>
public enum OwnerTransferStatus : byte
{
    AwaitingOtp = 1,
}

/// <summary>
/// Where a partner's KYC document stands; a newer upload supersedes the old one.
/// </summary>
public enum PartnerDocumentStatus : byte
{
    Pending = 1,
    Verified = 2,
    Rejected = 3,
    Superseded = 4,
}

/// <summary>
/// The KYC documents a partner uploads.
/// </summary>
public enum PartnerDocumentType : byte
{
    Pan = 1,
    GstCertificate = 2,
    CancelledCheque = 3,
    Agreement = 4,
    OwnerIdentity = 5,
}

/// <summary>
/// What a public pay link resolves to.
/// </summary>
public enum PaymentLinkState : byte
{
}

/// <summary>
/// Where a partner's payout invoice stands.
/// </summary>
public enum PayoutInvoiceStatus : byte
{
    Pending = 1,
}

/// <summary>
/// Where a plan-change request stands.
/// </summary>
public enum PlanChangeStatus : byte
{
}

/// <summary>
/// How a plan charge is billed.
/// </summary>
public enum PlanChargeKind : byte
{
    OneOff = 1,
}

/// <summary>
/// How a price follows the quantity: Flat ignores it, PerUnit charges each billable unit, Tiered
/// prices each slab at its own rate, Volume prices every unit at the slab the count lands in.
/// </summary>
public enum PricingModel : byte
{
    Flat = 1,
    PerUnit = 2,
    Tiered = 3,
    Volume = 4,
}

/// <summary>
/// A product metric is a Count summed over the day or a Level read at a moment.
/// </summary>
public enum ProductMetricKind : byte
{
    Count = 1,
    Level = 2,
}

/// <summary>
/// A product's lifecycle: only Live takes public sign-ups, Beta is invite-only, Sunset takes no
/// new sign-ups and Retired is gone.
/// </summary>
public enum ProductStage : byte
{
    Draft = 1,
    Beta = 2,
    Live = 3,
    Sunset = 4,
    Retired = 5,
}

/// <summary>
/// How a referral reward is worked out.
/// </summary>
public enum ReferralRewardType : byte
{
    Flat = 1,
    PercentOfFirstInvoice = 2,
}

/// <summary>
/// Where a referral stands.
/// </summary>
public enum ReferralStatus : byte
{
    SignedUp = 1,
}

/// <summary>
/// Where a restore drill stands.
/// </summary>
public enum RestoreDrillStatus : byte
{
    Completed = 1,
}

/// <summary>
/// How a retention run treats the data it finds.
/// </summary>
public enum RetentionRunMode : byte
{
}

/// <summary>
/// What started a retention run.
/// </summary>
public enum RetentionRunSource : byte
{
}

/// <summary>
/// Where a retention run stands.
/// </summary>
public enum RetentionRunStatus : byte
{
}

/// <summary>
/// Where a security incident stands.
/// </summary>
public enum SecurityIncidentStatus : byte
{
    Open = 1,
}

/// <summary>
/// One setup checklist item: done, required or still to do.
/// </summary>
public enum SetupState : byte
{
    Done = 1,
    Required = 2,
    ToDo = 3,
}

/// <summary>
/// Whether a signup type signs the visitor up here (Direct) or hands them to the product's own
/// registration (Handoff).
/// </summary>
public enum SignupEntityFlow : byte
{
    Direct = 1,
    Handoff = 2,
}

/// <summary>
/// Where a signup held for review stands.
/// </summary>
public enum SignupReviewStatus : byte
{
}

/// <summary>
/// The kinds of block a site page is built from.
/// </summary>
public enum SiteBlockKind : byte
{
    Hero = 1,
    Text = 2,
    Features = 3,
    Cards = 4,
    Highlight = 5,
    Stats = 6,
    Testimonials = 7,
    Faq = 8,
    CallToAction = 9,
    Contact = 10,
}

/// <summary>
/// Where a site page stands.
/// </summary>
public enum SitePageStatus : byte
{
}

/// <summary>
/// The lifecycle of an SLA credit row; Reversed is derived at read time and never stored.
/// </summary>
public enum SlaCreditStatus : byte
{
}

/// <summary>
/// Whether a new workspace starts on a trial or is bought at once.
/// </summary>
public enum StartMode : byte
{
    Trial = 1,
    BuyNow = 2,
}

/// <summary>
/// Where a customer's TDS certificate stands.
/// </summary>
public enum TdsCertificateStatus : byte
{
}

/// <summary>
/// Why a workspace was given credit; staff grant only some of these by hand.
/// </summary>
public enum TenantCreditSource : byte
{
    Goodwill = 1,
    SlaCredit = 2,
    Promotion = 3,
    Migration = 4,
    ProductSunset = 5,
    Other = 6,
    PlanChange = 7,
    CreditNote = 8,
}

/// <summary>
/// Where a workspace document stands.
/// </summary>
public enum TenantDocumentStatus : byte
{
}

/// <summary>
/// Where a workspace data export stands; a Ready export can be downloaded until it expires.
/// </summary>
public enum TenantExportStatus : byte
{
    Ready = 1,
}

/// <summary>
/// A health score's band.
/// </summary>
public enum TenantHealthBand : byte
{
    Healthy = 1,
    AtRisk = 2,
    Critical = 3,
}

/// <summary>
/// What a workspace's health looks like to an operator.
/// </summary>
public enum TenantHealthState : byte
{
    Healthy = 1,
    AtRisk = 2,
    Dormant = 3,
    Lapsed = 4,
    Overdue = 5,
}

/// <summary>
/// What happens when a trial ends.
/// </summary>
public enum TrialExpiryAction : byte
{
}

/// <summary>
/// What happens when a workspace runs more units than its plan quantity.
/// </summary>
public enum UnitsOverQuantityAction : byte
{
}
