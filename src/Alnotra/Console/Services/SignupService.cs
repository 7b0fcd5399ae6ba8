/*
 * Runs a six-step signup wizard whose draft lives on the page, not on the server: Start prefills a
 * draft from the signed-in account with Indian defaults, Protect turns it into base64 JSON and
 * Unprotect turns it back. Each posted step passes through Apply, which copies form values onto
 * the draft, and then through ValidateAsync; email verification and creation also go to the ops
 * gateway. Every gateway reply carries an updated draft that CopyInto writes over the caller's
 * instance, so the next Protect includes the gateway's changes. StepOf sends a rejected field back
 * to the step that owns it.
 */
using System.Text.Json;
using Alnotra.Console.OpsApp.Modules;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Validation;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Lifecycle;
using Alnotra.Core.Data.Tenancy;
using Alnotra.Ops.Contracts;

namespace Alnotra.Console.Services;

/// <summary>The six-step onboarding wizard. Validation and every commit go
/// through the ops gateway; the draft rides the page as base64 JSON.</summary>
public sealed class SignupService(IOpsGateway gw)
{
    /// <summary>The number of wizard steps.</summary>
    public const int Steps = 6;

    /// <summary>The step that picks the plan.</summary>
    public const int PlanStep = 5;

    /// <summary>Whether the business email may be left empty for this draft.</summary>
    public Task<bool> BusinessEmailOptionalAsync(SignupDraft d, CancellationToken ct = default)
        => gw.CallAsync<bool>("SignupService.BusinessEmailOptionalAsync", false, [d], ct);

    /// <summary>Whether "buy now" is offered for this draft.</summary>
    public Task<bool> BuyNowOfferedAsync(SignupDraft d, CancellationToken ct = default)
        => gw.CallAsync<bool>("SignupService.BuyNowOfferedAsync", false, [d], ct);

    /// <summary>The constitution kinds offered for signup.</summary>
    public Task<IReadOnlyList<SignupEntityOption>> EntitiesAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<SignupEntityOption>>("SignupService.EntitiesAsync", false, [], ct);

    /// <summary>The plans offered for the drafted product.</summary>
    public Task<IReadOnlyList<CatalogPlan>> PlansAsync(SignupDraft d, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<CatalogPlan>>("SignupService.PlansAsync", false, [d], ct);

    /// <summary>The checkout quote for the drafted plan.</summary>
    public Task<CheckoutQuote> QuoteAsync(SignupDraft d, CancellationToken ct = default)
        => gw.CallAsync<CheckoutQuote>("SignupService.QuoteAsync", false, [d], ct);

    /// <summary>Whether the business email must be verified before creation.</summary>
    public Task<bool> VerifyEmailRequiredAsync(CancellationToken ct = default)
        => gw.CallAsync<bool>("SignupService.VerifyEmailRequiredAsync", true, [], ct);

    /// <summary>The draft as it rides the page.</summary>
    public string Protect(SignupDraft draft) => Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(draft));

    /// <summary>The draft back from the page; null when missing or malformed.</summary>
    public SignupDraft? Unprotect(string? value)
    {
        // A missing or empty value, for example on the first visit, gives null before any decoding
        // is tried.
        if (string.IsNullOrEmpty(value)) return null;
        try
        {
            // Bad base64 throws FormatException and malformed JSON throws JsonException. The
            // literal JSON text null also gives a null draft.
            return JsonSerializer.Deserialize<SignupDraft>(Convert.FromBase64String(value));
        }
        catch (Exception e) when (e is FormatException or JsonException)
        {
            // Only those two failures become null; any other exception still reaches the caller.
            return null;
        }
    }

    /// <summary>A fresh draft, prefilled from the signed-in account.</summary>
    public SignupDraft Start(SignupAccount account, string? productCode) => new()
    {
        OwnerEmail = account.Email,
        BusinessEmail = account.Email,
        BusinessPhone = account.Phone,
        VerifiedEmail = account.EmailConfirmed ? account.Email?.Trim().ToLowerInvariant() : null,
        BillingCurrency = "INR",
        TimeZone = "Asia/Kolkata",
        Locale = "en-IN",
        ProductCode = string.IsNullOrWhiteSpace(productCode) ? null : productCode.Trim().ToUpperInvariant(),
    };

    /// <summary>Sends a verification code to the draft's business email.</summary>
    public async Task<StepResult> SendEmailCodeAsync(SignupAccount account, SignupDraft d, string? ip, CancellationToken ct = default)
    {
        // The gateway returns both a result and a revised draft, so the step's outcome and any
        // draft changes come back in one reply.
        var step = await gw.CallAsync<SignupStep>("SignupService.SendEmailCodeAsync", true, [d], ct);
        // Writes the reply's draft over the caller's object, so the page re-protects the gateway's
        // version and not the stale one.
        CopyInto(step.Draft, d);
        return step.Result;
    }

    /// <summary>Checks the code sent to the draft's business email.</summary>
    public async Task<StepResult> VerifyEmailCodeAsync(SignupAccount account, SignupDraft d, string code, CancellationToken ct = default)
    {
        // The code travels together with the whole draft, so the check is made against the draft's
        // current business email.
        var step = await gw.CallAsync<SignupStep>("SignupService.VerifyEmailCodeAsync", true, [d, code], ct);
        CopyInto(step.Draft, d);
        // The caller's draft has already been updated at this point, so the result and the draft
        // stay in step with each other.
        return step.Result;
    }

    /// <summary>Validates one step of the draft.</summary>
    public async Task<StepResult> ValidateAsync(SignupDraft d, int step, CancellationToken ct = default)
    {
        // The step number tells the gateway which part of the draft to check, and the gateway may
        // still hand back a changed draft.
        var checkedStep = await gw.CallAsync<SignupStep>("SignupService.ValidateAsync", false, [d, step], ct);
        CopyInto(checkedStep.Draft, d);
        return checkedStep.Result;
    }

    /// <summary>Creates the workspace from the draft; on rejection, the step to return to.</summary>
    public async Task<(OnboardingResponse Created, int Step, StepResult Result)> CreateAsync(SignupAccount account, SignupDraft d,
        CancellationToken ct = default, string? clientIp = null)
    {
        // The reply has four parts: the created workspace, the step to return to on rejection, the
        // step result and the updated draft.
        var created = await gw.CallAsync<SignupCreated>("SignupService.CreateAsync", true, [d], ct);
        CopyInto(created.Draft, d);
        // The draft is copied before the tuple is returned, so even a rejected create leaves the
        // caller holding the gateway's version of the draft.
        return (created.Created, created.Step, created.Result);
    }

    /// <summary>
    /// Copies a draft shallowly by reflection: property values are assigned, and reference values
    /// are shared rather than cloned.
    /// </summary>
    private static void CopyInto(SignupDraft? from, SignupDraft to)
    {
        // A reply with no draft leaves the caller's draft exactly as it was.
        if (from is null) return;
        foreach (var property in typeof(SignupDraft).GetProperties())
        {
            // Properties that lack either a getter or a setter, such as computed ones, are skipped
            // so that SetValue never throws on them.
            if (property.CanRead && property.CanWrite)
                property.SetValue(to, property.GetValue(from));
        }
    }

    /// <summary>Whether the chosen kind fixes the product.</summary>
    public static bool ProductFixed(SignupEntityOption? kind)
        => kind is not null && !kind.IsHandoff && kind.ProductCode is not null;

    /// <summary>The DEFAULT constitution kind for the drafted product — <see cref="SignupEntityTypeCatalog"/>'s own rule.</summary>
    public static void DefaultEntity(SignupDraft d, IReadOnlyList<SignupEntityOption> kinds)
    { d.EntityCode ??= SignupEntityTypeCatalog.DefaultFor(kinds, d.ProductCode); }

    /// <summary>Whether the draft's business email is already verified.</summary>
    public static bool EmailVerified(SignupDraft d)
        => d.BusinessEmail is not null && d.VerifiedEmail is not null
           && string.Equals(d.BusinessEmail.Trim(), d.VerifiedEmail, StringComparison.OrdinalIgnoreCase);

    /// <summary>The billing email: the entered business email, else the
    /// owner's own where the business email is optional, else null.</summary>
    public static string? BillingEmail(SignupDraft d, bool optional)
        => d.BusinessEmail is { } business ? business : optional ? d.OwnerEmail : null;

    /// <summary>The wizard step a rejected field belongs to — the backstop
    /// for any field without its own validator.</summary>
    public static int StepOf(string field) => field.ToLowerInvariant() switch
    {
        "owneremail" or "entitycode" or "entity" => 1,
        "product" or "productcode" => 3,
        "locale" or "displayname" or "workspacename" or "slug" or "size" or "timezone" => 4,
        "couponcode" or "planid" or "coupon" or "plan" or "mode" or "plancode"
            or "quantity" or "cycle" => 5,
        "acceptterms" => 6,
        _ => 2,
    };

    /// <summary>The signed-in user's own account facts.</summary>
    public Task<SignupAccount> AccountAsync(Guid userId, CancellationToken ct = default)
        => gw.CallAsync<SignupAccount>("SignupService.AccountAsync", false, [userId], ct);

/// <summary>Applies one step's form values to the draft.</summary>
    public static void Apply(SignupDraft d, int step, Func<string, string> form)
    {
        // Blank inputs become null through Trimmed and so clear their field. Only entity, billing
        // currency, time zone and locale fall back to their earlier value. A step outside 1 to 6
        // changes nothing.
        switch (step)
        {
            case 1:
                d.OwnerEmail = Trimmed(form("ownerEmail"));
                // A blank entity keeps the kind already chosen, for example the one DefaultEntity
                // filled in; a given code is stored in upper case.
                d.EntityCode = Trimmed(form("entity"))?.ToUpperInvariant() ?? d.EntityCode;
                break;
            case 2:
                d.LegalName = Trimmed(form("legalName"));
                d.TradeName = Trimmed(form("tradeName"));
                // This TryParse overload is case-sensitive and also accepts numeric strings; an
                // unknown or blank value gives null.
                d.Constitution = Enum.TryParse<ConstitutionType>(form("constitution"), out var c) ? c : null;
                d.Gstin = Trimmed(form("gstin"))?.ToUpperInvariant();
                d.Pan = Trimmed(form("pan"))?.ToUpperInvariant();
                d.BusinessEmail = Trimmed(form("businessEmail"));
                // The number and its dial code are joined first, and the result is trimmed, with
                // blank giving null.
                d.BusinessPhone = Trimmed(MobileNumber.Combine(form("businessPhone"), form("businessPhoneDial")));
                d.AddressLine1 = Trimmed(form("addressLine1"));
                d.AddressLine2 = Trimmed(form("addressLine2"));
                d.PinCode = Trimmed(form("pinCode"));
                // Text that does not parse, including numbers out of short's range such as
                // "40000", gives null rather than an error.
                d.StateId = short.TryParse(form("stateId"), out var s) ? s : null;
                d.CityId = int.TryParse(form("cityId"), out var ci) ? ci : null;
                // A blank currency keeps the previous value, which is "INR" when the draft came
                // from Start.
                d.BillingCurrency = Trimmed(form("billingCurrency"))?.ToUpperInvariant() ?? d.BillingCurrency;
                break;
            case 3:
                // A blank product clears the code, which also changes which plans and default kind
                // apply later.
                d.ProductCode = Trimmed(form("product"))?.ToUpperInvariant();
                break;
            case 4:
                d.WorkspaceName = Trimmed(form("workspaceName"));
                // Slugs are stored in lower case, so "My-Shop" is saved as "my-shop".
                d.Slug = Trimmed(form("slug"))?.ToLowerInvariant();
                d.Size = int.TryParse(form("size"), out var n) ? n : null;
                // A blank time zone or locale keeps the earlier value, by default "Asia/Kolkata"
                // and "en-IN" from Start.
                d.TimeZone = Trimmed(form("timeZone")) ?? d.TimeZone;
                d.Locale = Trimmed(form("locale")) ?? d.Locale;
                break;
            case 5:
                // Only the exact text "BuyNow" selects buying; anything else, including "buynow"
                // or nothing at all, means a trial.
                d.Mode = form("mode") == "BuyNow" ? StartMode.BuyNow : StartMode.Trial;
                d.PlanId = int.TryParse(form("plan"), out var p) ? p : null;
                // A cycle must both parse and pass SubscriptionService.IsCycle, otherwise it is
                // null, so a value that parses can still be dropped.
                d.Cycle = Enum.TryParse<BillingCycle>(form("cycle"), out var y) && Alnotra.Core.Data.Plans.SubscriptionService.IsCycle(y) ? y : null;
                d.CouponCode = Trimmed(form("coupon"))?.ToUpperInvariant();
                // A quantity that is not an integer gives null; range limits are not checked here.
                d.Quantity = int.TryParse(form("quantity"), out var q) ? q : null;
                break;
            case 6:
                // Only the exact lowercase "true" counts as accepted; "True", "on" or a missing
                // box all give false.
                d.AcceptedTerms = form("acceptTerms") == "true";
                break;
        }
    }

    /// <summary>The trimmed value, or null when blank.</summary>
    internal static string? Trimmed(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();
}
