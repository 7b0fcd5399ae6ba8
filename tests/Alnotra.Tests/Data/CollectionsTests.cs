/*
 * Tests the collections rules: strict parsing of retry-day schedules, conversion of
 * foreign-currency payments to INR at the invoice's locked rate, proration of the foreign balance
 * still due, when dunning applies, the wording of dunning steps, and the form of notice ids.
 */
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Tests.Data;

public class CollectionsTests
{
    [Fact]
    public void Retry_schedule_parses_strictly()
    {
        // Commas, semicolons and spaces all separate days, and they may be mixed.
        Assert.Equal([1, 3, 7], CollectionPolicyService.ParseDays("1; 3 7"));
        Assert.Equal([1, 3, 7], CollectionPolicyService.BuiltIn.RetryDays);
        // Blank input is an empty schedule rather than a failure, so null marks invalid input
        // only.
        Assert.Empty(CollectionPolicyService.ParseDays("  ")!);
        Assert.Equal([60], CollectionPolicyService.ParseDays("60"));
        // One bad token, a step out of 1–60, a non-rising step or a seventh step spoils the lot.
        foreach (var bad in new[] { "1,x", "0,3", "1,61", "3,3", "7,3", "1,2,3,4,5,6,7" })
            Assert.Null(CollectionPolicyService.ParseDays(bad));
    }

    private static Invoice Foreign(decimal due, decimal total, decimal foreignTotal, decimal? rate) => new()
    {
        CurrencyCode = "USD", AmountDue = due, GrandTotal = total, ForeignCurrencyTotal = foreignTotal, FxRate = rate,
    };

    [Fact]
    public void Foreign_payments_convert_at_the_locked_rate()
    {
        // 100 owed at 83.25 with 8325.00 due: more pays the whole INR due and the excess at the rate.
        var inv = Foreign(8325m, 8325m, 100m, 83.25m);
        // The excess of 10 converts at 83.25 to 832.50 and is added to the full 8325.00 due,
        // giving 9157.50.
        Assert.Equal(9157.50m, CollectionService.InrFor(inv, 110m));
        Assert.Equal(8325m, CollectionService.InrFor(inv, 100m));
        // A partial payment converts straight at the rate: 50 × 83.25 = 4162.50.
        Assert.Equal(4162.50m, CollectionService.InrFor(inv, 50m));
        // Without a locked rate nothing is credited in INR.
        Assert.Equal(0m, CollectionService.InrFor(Foreign(8325m, 8325m, 100m, null), 50m));

        // The foreign balance is prorated by the INR share still due.
        Assert.Equal(500m, InvoiceService.ForeignDue(Foreign(250m, 500m, 1000m, 83m)));
        // AmountDue above GrandTotal is capped, so the foreign balance never exceeds the foreign
        // total.
        Assert.Equal(1000m, InvoiceService.ForeignDue(Foreign(600m, 500m, 1000m, 83m)));
        Assert.Equal(0m, InvoiceService.ForeignDue(Foreign(0m, 500m, 1000m, 83m)));
        // An INR invoice has no foreign balance even when a foreign total is set.
        Assert.Null(InvoiceService.ForeignDue(new Invoice { CurrencyCode = "INR", ForeignCurrencyTotal = 5m, AmountDue = 1m }));
    }

    [Fact]
    public void Dunning_stands_down_for_stops_pauses_and_open_escalations()
    {
        var today = new DateOnly(2026, 6, 10);
        // An invoice with no decision, pause or escalation is dunned.
        Assert.True(CollectionService.DunningApplies(new Invoice(), today));
        Assert.False(CollectionService.DunningApplies(new Invoice { DunningDecision = "Stop" }, today));
        // A pause covers days before its end date, and dunning resumes on the end date itself.
        Assert.False(CollectionService.DunningApplies(new Invoice { DunningPausedUntil = today.AddDays(1) }, today));
        Assert.True(CollectionService.DunningApplies(new Invoice { DunningPausedUntil = today }, today));
        // An escalation holds dunning until the Continue decision is recorded.
        Assert.False(CollectionService.DunningApplies(new Invoice { DunningEscalatedAtUtc = DateTime.UtcNow }, today));
        Assert.True(CollectionService.DunningApplies(new Invoice { DunningEscalatedAtUtc = DateTime.UtcNow, DunningDecision = "Continue" }, today));

        // A negative offset reads as days before due, zero as the due day, and a positive offset
        // as Day +n.
        Assert.Equal("3 day(s) before due: reminder", DunningQueueService.StepText(-3, Alnotra.Core.Common.Enums.DunningAction.Remind));
        Assert.Equal("Due day: final notice", DunningQueueService.StepText(0, Alnotra.Core.Common.Enums.DunningAction.FinalNotice));
        Assert.Equal("Day +7: suspend / read-only", DunningQueueService.StepText(7, Alnotra.Core.Common.Enums.DunningAction.Suspend));
        Assert.Equal("Day +30: staff review", DunningQueueService.StepText(30, Alnotra.Core.Common.Enums.DunningAction.Review));

        var id = Guid.Parse("0f8fad5b-d9cb-469f-a165-70867728950e");
        // The id is the invoice Guid without hyphens, a colon and the step, so the same invoice
        // and step always give the same id.
        Assert.Equal("0f8fad5bd9cb469fa16570867728950e:12", CollectionService.NoticeId(id, 12));
    }
}
