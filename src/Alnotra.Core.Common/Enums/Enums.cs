/*
 * Declares the shared numeric vocabularies for actors, billing, cases, messaging, partners,
 * subscriptions and tenants, each an enum backed by a byte so every value must lie between 0 and
 * 255. No enum here has the Flags attribute, and every member carries an explicit number, so each
 * value names one state and values are not meant to be combined. Because each number is written
 * out, reordering members changes nothing, but renumbering one changes what every existing numeric
 * value of that enum means. Most enums start at 1, which leaves the default value of an unset
 * field as 0 with no named member. The few that define 0 make that member the default instead.
 */
namespace Alnotra.Core.Common.Enums;

/// <summary>
/// Impersonated is its own member, separate from User and Staff, so a check for ActorType.User does
/// not match an impersonated actor.
/// </summary>
public enum ActorType : byte
{
    User = 1,
    Staff = 2,
    System = 3,
    ApiClient = 4,
    Impersonated = 5,
}

public enum AddOnRequestStatus : byte
{
    Pending = 1,
    Approved = 2,
    Rejected = 3,
    Cancelled = 4,
}

public enum AnnouncementSeverity : byte
{
    Info = 1,
    Warning = 2,
    Maintenance = 3,
    Critical = 4,
}

public enum ApiClientType : byte
{
    Product = 1,
    TenantIntegration = 2,
    Partner = 3,
}

/// <summary>
/// The numbers equal the months in one cycle (OneTime 0, Monthly 1, Quarterly 3, HalfYearly 6,
/// Annual 12), so (int)BillingCycle.Quarterly is 3. The values are not consecutive, so code must
/// not step through them by adding 1.
/// </summary>
public enum BillingCycle : byte
{
    /// <summary>
    /// As the zero member, OneTime is what an unset BillingCycle holds, such as a field never
    /// assigned or default(BillingCycle).
    /// </summary>
    OneTime = 0,
    Monthly = 1,
    Quarterly = 3,
    HalfYearly = 6,
    Annual = 12,
}

public enum BillingDocumentType : byte
{
    TaxInvoice = 1,
    CreditNote = 2,
    Receipt = 3,
    ProformaInvoice = 4,
}

public enum BillingGateway : byte
{
    Razorpay = 1,
    PayU = 2,
    Manual = 3,
}

public enum BillingPaymentMethod : byte
{
    Upi = 1,
    Card = 2,
    NetBanking = 3,
    Wallet = 4,
    Neft = 5,
    Cheque = 6,
    Cash = 7,
    BankTransfer = 8,
}

public enum CaseAuthorType : byte
{
    Staff = 1,
    Raiser = 2,
    System = 3,
}

public enum CaseChannel : byte
{
    Web = 1,
    Console = 2,
    InProduct = 3,
    WhatsApp = 4,
    Phone = 5,
    Email = 6,
    WalkIn = 7,
    Portal = 8,
}

public enum CaseEventType : byte
{
    Created = 1,
    StatusChanged = 2,
    Assigned = 3,
    PriorityChanged = 4,
    Escalated = 5,
    SlaBreached = 6,
    Merged = 7,
    Converted = 8,
}

public enum CaseLevel : byte
{
    ToAlnotra = 1,
    ToTenant = 2,
    Tier3 = 3,
    Case = 4,
}

public enum CasePriority : byte
{
    Low = 1,
    Normal = 2,
    High = 3,
    Urgent = 4,
}

public enum CaseRaisedBy : byte
{
    User = 1,
    Customer = 2,
    Anonymous = 3,
    Staff = 4,
    Partner = 5,
}

/// <summary>
/// Numbers run from 1 to 11, then jump to 20–23, 25–26 and 32–37. A byte such as 12 or 24 therefore
/// casts to a CaseStatus that names no member. Enum.IsDefined tells these apart, while a range test
/// like value &lt;= Cancelled would accept them.
/// </summary>
public enum CaseStatus : byte
{
    New = 1,
    Open = 2,
    Pending = 3,
    OnHold = 4,
    Resolved = 5,
    Closed = 6,
    Reopened = 7,
    Triaged = 8,
    Assigned = 9,
    InProgress = 10,
    Replied = 11,
    DemoScheduled = 20,
    InTrial = 21,
    Won = 22,
    Lost = 23,
    Contacted = 25,
    Qualified = 26,
    Created = 32,
    DocsPending = 33,
    Submitted = 34,
    Disbursed = 35,
    Rejected = 36,
    Cancelled = 37,
}

public enum CaseType : byte
{
    Enquiry = 1,
    SupportTicket = 2,
    Grievance = 3,
    Feedback = 4,
    Onboarding = 5,
}

public enum Channel : byte
{
    Sms = 1,
    WhatsApp = 2,
    Email = 3,
    Push = 4,
    InApp = 5,
    Voice = 6,
}

public enum CommissionStatus : byte
{
    Accrued = 1,
    Approved = 2,
    Paid = 3,
    Reversed = 4,
}

public enum CommissionType : byte
{
    PercentFirstYear = 1,
    PercentRecurring = 2,
    FlatPerActivation = 3,
}

public enum ComponentStatus : byte
{
    Operational = 1,
    Degraded = 2,
    PartialOutage = 3,
    MajorOutage = 4,
    Maintenance = 5,
}

public enum ConstitutionType : byte
{
    Proprietorship = 1,
    Partnership = 2,
    LLP = 3,
    PrivateLimited = 4,
    PublicLimited = 5,
    TrustOrSociety = 6,
    Government = 7,
    Individual = 8,
}

/// <summary>
/// Flat (2) and FlatAmount (3) are separate values, so a comparison against one does not match the
/// other.
/// </summary>
public enum CouponDiscountType : byte
{
    Percent = 1,
    Flat = 2,
    FlatAmount = 3,
}

public enum CreditNoteReason : byte
{
    Refund = 1,
    Downgrade = 2,
    Correction = 3,
    Goodwill = 4,
    BadDebt = 5,
    Other = 6,
}

public enum CreditNoteSettlement : byte
{
    RefundToSource = 1,
    WalletCredit = 2,
    AdjustNextInvoice = 3,
    None = 4,
    Unspecified = 5,
}

public enum CreditNoteStatus : byte
{
    Draft = 1,
    Issued = 2,
    Applied = 3,
}

public enum CustomerStatus : byte
{
    Active = 1,
    Blocked = 2,
    Erased = 3,
}

public enum DataRequestStatus : byte
{
    Received = 1,
    Verified = 2,
    InProgress = 3,
    Completed = 4,
    Rejected = 5,
}

public enum DataRequestType : byte
{
    Access = 1,
    Correction = 2,
    Erasure = 3,
    Nomination = 4,
    WithdrawConsent = 5,
    CloseOrganisation = 6,
}

public enum DunningAction : byte
{
    Remind = 1,
    Suspend = 2,
    FinalNotice = 3,
    Cancel = 4,
    Review = 5,
    Email = 6,
}

public enum FeatureType : byte
{
    Switch = 1,
    Limit = 2,
    Metered = 3,
    Boolean = 4,
    Level = 5,
}

public enum FileVisibility : byte
{
    Private = 1,
    Public = 2,
}

/// <summary>
/// Off is 0, so a FlagMode left at its default reads as switched off rather than as an unnamed
/// value.
/// </summary>
public enum FlagMode : byte
{
    Off = 0,
    OnForAll = 1,
    SelectedTenants = 2,
    Percentage = 3,
}

public enum HolidayKind : byte
{
    National = 1,
    State = 2,
    Optional = 3,
    Company = 4,
}

public enum IncidentImpact : byte
{
    None = 1,
    Minor = 2,
    Major = 3,
    Critical = 4,
    Outage = 5,
}

public enum IncidentStatus : byte
{
    Investigating = 1,
    Identified = 2,
    Monitoring = 3,
    Resolved = 4,
    Scheduled = 5,
}

public enum InvitationStatus : byte
{
    Pending = 1,
    Accepted = 2,
    Revoked = 3,
    Expired = 4,
}

public enum InvoiceLineSource : byte
{
    Subscription = 1,
    AddOn = 2,
    Overage = 3,
    WalletTopUp = 4,
    Manual = 5,
    PlanCharge = 6,
}

/// <summary>
/// Draft is 0 and therefore the default status, so Issued and every later state must be assigned
/// explicitly.
/// </summary>
public enum InvoiceStatus : byte
{
    Draft = 0,
    Issued = 1,
    PartiallyPaid = 2,
    Paid = 3,
    Overdue = 4,
    Void = 5,
    CreditNoted = 6,
    WrittenOff = 7,
}

public enum InvoiceType : byte
{
    Subscription = 1,
    Renewal = 2,
    Upgrade = 3,
    WalletTopUp = 4,
    AddOn = 5,
    Manual = 6,
}

public enum KbArticleStatus : byte
{
    Draft = 0,
    Published = 1,
    Archived = 2,
}

public enum LeadLostReason : byte
{
    Price = 1,
    Competitor = 2,
    NoResponse = 3,
    NotFit = 4,
    Other = 5,
}

public enum LoginMethod : byte
{
    Password = 1,
    Otp = 2,
    Totp = 3,
    Passkey = 4,
    Google = 5,
    RecoveryCode = 6,
}

public enum LoginResult : byte
{
    Success = 1,
    WrongPassword = 2,
    WrongOtp = 3,
    LockedOut = 4,
    Disabled = 5,
    MfaRequired = 6,
    Throttled = 7,
}

public enum MembershipStatus : byte
{
    Invited = 1,
    Active = 2,
    Suspended = 3,
    Removed = 4,
}

public enum MessageCategory : byte
{
    Otp = 1,
    Transactional = 2,
    Service = 3,
    Promotional = 4,
}

/// <summary>
/// Queued is 0, so a message whose status was never assigned reads as Queued.
/// </summary>
public enum MessageStatus : byte
{
    Queued = 0,
    Sending = 1,
    Sent = 2,
    Delivered = 3,
    Read = 4,
    Failed = 5,
    Undeliverable = 6,
    Suppressed = 7,
    InsufficientBalance = 8,
    Expired = 9,
}

public enum MfaMethodType : byte
{
    Totp = 1,
    SmsOtp = 2,
    WhatsAppOtp = 3,
    EmailOtp = 4,
    Passkey = 5,
}

public enum OrganisationStatus : byte
{
    Active = 1,
    Blocked = 2,
    Closed = 3,
}

public enum OtpPurpose : byte
{
    Login = 1,
    VerifyPhone = 2,
    VerifyEmail = 3,
    ResetPassword = 4,
    StepUp = 5,
    GuestLogin = 6,
    GrievanceVerify = 7,
}

/// <summary>
/// Sixteen members with consecutive numbers 1 to 16, so unlike CaseStatus every byte in that range
/// names a status.
/// </summary>
public enum PartnerStatus : byte
{
    Applied = 1,
    Active = 2,
    Suspended = 3,
    Terminated = 4,
    Rejected = 5,
    Decertified = 6,
    Invited = 7,
    Onboarding = 8,
    Submitted = 9,
    ChangesNeeded = 10,
    Approved = 11,
    PendingApproval = 12,
    PreOnboarded = 13,
    PendingHqCheck = 14,
    ActionRequired = 15,
    Complete = 16,
}

public enum PartnerTier : byte
{
    Silver = 1,
    Gold = 2,
    Platinum = 3,
    Basic = 4,
}

public enum PartnerType : byte
{
    Reseller = 1,
    Referral = 2,
    Implementation = 3,
}

public enum PaymentStatus : byte
{
    Created = 1,
    Pending = 2,
    Captured = 3,
    Failed = 4,
    Refunded = 5,
    PartiallyRefunded = 6,
}

public enum PayoutStatus : byte
{
    Draft = 1,
    Approved = 2,
    Paid = 3,
}

public enum ProductSettingDataType : byte
{
    Text = 1,
    Number = 2,
    Boolean = 3,
    Choice = 4,
    Secret = 5,
    Email = 6,
    Phone = 7,
    Url = 8,
    Json = 9,
    Password = 10,
}

/// <summary>
/// Pending is 0, the state an unset ProvisioningState reads as.
/// </summary>
public enum ProvisioningState : byte
{
    Pending = 0,
    Sent = 1,
    Confirmed = 2,
    Failed = 3,
}

public enum ReleaseAudience : byte
{
    All = 1,
    SelectedPlans = 2,
    Partner = 3,
}

public enum RetentionAction : byte
{
    Delete = 1,
    Anonymise = 2,
    ArchiveToFile = 3,
}

public enum RoleScope : byte
{
    Platform = 1,
    Tenant = 2,
    Partner = 3,
    Practice = 4,
}

public enum SessionRevokedReason : byte
{
    SignOut = 1,
    UserRevoked = 2,
    AdminRevoked = 3,
    PasswordChanged = 4,
    Expired = 5,
}

public enum SignupSource : byte
{
    SelfService = 1,
    Assisted = 2,
    Partner = 3,
    LeadConversion = 4,
    Migration = 5,
    Marketing = 6,
    BusinessVault = 7,
}

/// <summary>
/// AddOnRemoved at 10 is followed by VersionMigrated at 20, leaving 11–19 with no member. A cast
/// from any of those bytes still succeeds and yields an unnamed value.
/// </summary>
public enum SubscriptionChangeType : byte
{
    Start = 1,
    Renew = 2,
    Upgrade = 3,
    Downgrade = 4,
    Cancel = 5,
    Resume = 6,
    Suspend = 7,
    AddOnAdded = 8,
    AddOnChanged = 9,
    AddOnRemoved = 10,
    VersionMigrated = 20,
    QuantityChanged = 21,
    ProductMigrated = 22,
}

public enum SubscriptionStatus : byte
{
    Trialing = 1,
    Active = 2,
    PastDue = 3,
    Paused = 4,
    Cancelled = 5,
    Expired = 6,
}

public enum SuspendReason : byte
{
    NonPayment = 1,
    CustomerRequest = 2,
    PolicyViolation = 3,
    KycPending = 4,
    Other = 5,
}

public enum TeamScope : byte
{
    Alnotra = 1,
    Tenant = 2,
    Partner = 3,
}

public enum TemplateApprovalStatus : byte
{
    Draft = 0,
    Submitted = 1,
    Approved = 2,
    Rejected = 3,
    Paused = 4,
    Disabled = 5,
}

/// <summary>
/// Provisioning is 0 and thus the default. PastDue (3) and Overdue (7), and Cancelled (5) and
/// Closed (8), are separate members with separate numbers, so a check for one does not match the
/// other.
/// </summary>
public enum TenantStatus : byte
{
    Provisioning = 0,
    Trial = 1,
    Active = 2,
    PastDue = 3,
    Suspended = 4,
    Cancelled = 5,
    Archived = 6,
    Overdue = 7,
    Closed = 8,
    DataMigration = 9,
}

/// <summary>
/// UserStatus has no zero member, so default(UserStatus) is 0, which is none of the named statuses.
/// A switch over such a value falls to its default branch.
/// </summary>
public enum UserStatus : byte
{
    Active = 1,
    Disabled = 2,
    PendingVerification = 3,
}
