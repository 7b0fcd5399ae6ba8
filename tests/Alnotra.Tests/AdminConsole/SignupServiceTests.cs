/*
 * Checks SignupService's draft handling. It covers starting a draft from an account,
 * round-tripping the draft through Protect and Unprotect, routing a rejected field to its wizard
 * step, and applying one step's form fields.
 */
using System.Text;
using Alnotra.Console.Services;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Tests.AdminConsole;

public class SignupServiceTests
{
    private static readonly SignupService Signup = new(null!);

    [Fact]
    public void A_protected_draft_comes_back_whole_and_a_tampered_one_as_null()
    {
        var account = new SignupAccount(Guid.NewGuid(), "Asha Rao", "+919800000001", " Asha@Example.in ", [], EmailConfirmed: true);
        // Start trims and upper-cases the product code. For a confirmed email it trims and
        // lower-cases the address into VerifiedEmail, and the draft's currency comes back as INR.
        var draft = Signup.Start(account, " spr ");
        draft.Mode = StartMode.BuyNow;
        draft.Cycle = BillingCycle.Annual;
        draft.StateId = 27;

        var back = Signup.Unprotect(Signup.Protect(draft))!;
        Assert.Equal("SPR", back.ProductCode);
        Assert.Equal("asha@example.in", back.VerifiedEmail);
        Assert.Equal(StartMode.BuyNow, back.Mode);
        Assert.Equal(BillingCycle.Annual, back.Cycle);
        Assert.Equal((short)27, back.StateId);
        Assert.Equal("INR", back.BillingCurrency);

        // Null, empty, non-base64 text and base64 of cut-off JSON all give null rather than
        // throwing.
        Assert.Null(Signup.Unprotect(null));
        Assert.Null(Signup.Unprotect(""));
        Assert.Null(Signup.Unprotect("not base64!"));
        Assert.Null(Signup.Unprotect(Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"Mode\":"))));
        Assert.Null(Signup.Start(account with { EmailConfirmed = false }, null).VerifiedEmail);
    }

    [Fact]
    public void A_rejected_field_routes_to_its_step_and_a_step_form_fills_only_its_fields()
    {
        // Field names match case-insensitively, so productCode, SLUG and gstin all find their
        // steps.
        Assert.Equal(1, SignupService.StepOf("OwnerEmail"));
        Assert.Equal(3, SignupService.StepOf("productCode"));
        Assert.Equal(4, SignupService.StepOf("SLUG"));
        Assert.Equal(5, SignupService.StepOf("coupon"));
        Assert.Equal(6, SignupService.StepOf("acceptTerms"));
        Assert.Equal(2, SignupService.StepOf("gstin"));

        var d = new SignupDraft { TimeZone = "Asia/Kolkata", Locale = "en-IN" };
        var form = new Dictionary<string, string> { ["workspaceName"] = "  Spice Route ", ["slug"] = "Spice-Route", ["size"] = "x", ["timeZone"] = " " };
        // Missing keys read as empty. Step 4 trims the name, lower-cases the slug and drops an
        // unknown size. It keeps the old time zone when given a blank one, and leaves locale and
        // other steps' fields alone.
        SignupService.Apply(d, 4, k => form.GetValueOrDefault(k, ""));
        Assert.Equal("Spice Route", d.WorkspaceName);
        Assert.Equal("spice-route", d.Slug);
        Assert.Null(d.Size);
        Assert.Equal("Asia/Kolkata", d.TimeZone);
        Assert.Equal("en-IN", d.Locale);
        Assert.Null(d.LegalName);

        // The business email is compared with the verified one after trimming, and
        // case-insensitively.
        Assert.True(SignupService.EmailVerified(new SignupDraft { BusinessEmail = " A@b.in ", VerifiedEmail = "a@b.in" }));
        Assert.False(SignupService.EmailVerified(new SignupDraft { BusinessEmail = "c@b.in", VerifiedEmail = "a@b.in" }));
    }
}
