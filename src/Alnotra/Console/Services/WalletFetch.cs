namespace Alnotra.Console.Services;

// -------------------------------------------------------------------------------------------------
// Everything the pages need that is NOT an Ops result: the viewer's own wallet (the home header),
// recharge to start a top-up, and the workspace settings.

/// <summary>A workspace's wallet as THIS viewer sees it.</summary>
public sealed record WalletWire(Guid TenantId, decimal Balance, decimal Reserved, decimal Spendable, decimal LowBalanceThreshold, string Currency, string Status);

/// <summary>The result of starting a recharge — the invoice is open from here.</summary>
public sealed record RechargeWire(Guid InvoiceId, string InvoiceNumber, decimal Net, decimal Tax, decimal Total, string PayUrl);

/// <summary>
/// The result of initiating a plan-switch payment.
/// </summary>
public sealed record PaymentStart(Guid PaymentId, string Status, ClientActionWire ClientAction, string? CheckoutUrl = null);

/// <summary>A resolved settings row.</summary>
public sealed record SettingWire(string Code, string Name, string Value, bool IsSet, bool HasSecret);

/// <summary>The uniform error contract an endpoint returns.</summary>
public sealed record ApiError(int Status, string Code, string Message, IReadOnlyDictionary<string, string>? Fields);

/// <summary>A fetch that either produced a value or a uniform error.</summary>
public sealed record ApiResult<T>(T? Value, ApiError? Error)
{
    /// <summary>
    /// Success rests only on Error being null. Value is nullable, so a successful result may still
    /// carry no value; branch on Ok, not on Value.
    /// </summary>
    public bool Ok => Error is null;
}

public sealed class HttpCoreApi
{
    /// <summary>The header naming the tenant a request acts on behalf of.</summary>
    public const string OnBehalfOfHeader = "X-Alnotra-On-Behalf-Of";

    public HttpCoreApi() { }
}

/// <summary>The mutable model the multi-step signup runner edits.</summary>
public sealed class SignupDraft
{
    /// <summary>
    /// Defaults to Trial, so a draft whose Mode is never assigned keeps that value.
    /// </summary>
    public Alnotra.Core.Data.Entities.StartMode Mode { get; set; } = Alnotra.Core.Data.Entities.StartMode.Trial;

    // Account
    public string Key { get; set; }
    /// <summary>
    /// These strings, like Key above and the other non-nullable strings with no initialiser, hold
    /// null until a step assigns them. Reads before that point need a null check despite the
    /// annotation.
    /// </summary>
    public string EntityCode { get; set; }
    public string OwnerEmail { get; set; }

    // Business (EntityRequest)
    public string LegalName { get; set; }
    public string? TradeName { get; set; }
    public Alnotra.Core.Common.Enums.ConstitutionType? Constitution { get; set; }  // null until chosen
    public string? Gstin { get; set; }
    public string? Pan { get; set; }
    public string BusinessEmail { get; set; }
    public string? BusinessPhone { get; set; }
    public string? AddressLine1 { get; set; }
    public string? AddressLine2 { get; set; }
    public string? PinCode { get; set; }
    /// <summary>
    /// Both stay null until set. The state id is a short while the city id is an int.
    /// </summary>
    public short? StateId { get; set; }
    public int? CityId { get; set; }

    // Workspace
    public string ProductCode { get; set; }
    public string WorkspaceName { get; set; }
    public string Slug { get; set; }
    public int? Size { get; set; }   // null until chosen
    public bool AcceptedTerms { get; set; }
    public string? ReferralCode { get; set; }

    // Plan & payment (PlanRequest)
    public int? PlanId { get; set; }
    /// <summary>
    /// PlanId, Cycle and Quantity are nullable with no default, so they start unset.
    /// </summary>
    public Alnotra.Core.Common.Enums.BillingCycle? Cycle { get; set; }
    public string CouponCode { get; set; }
    public int? Quantity { get; set; }
    public Guid? InvoiceId { get; set; }

    public string BillingCurrency { get; set; }
    public string? TimeZone { get; set; }
    public string? Locale { get; set; }

    // Email verification
    public Guid? EmailChallengeId { get; set; }
    public string? VerifiedEmail { get; set; }
}
