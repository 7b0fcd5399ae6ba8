/*
 * Covers case and lead labelling. Each case type has its own ordered status list starting at New
 * and ending Resolved, Closed, Reopened. The same status is named differently per case type or
 * lead kind. Escalation ladders are read from JSON, and elapsed time is printed in at most its two
 * largest units.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Cases;

namespace Alnotra.Tests.Data;

public class CaseAndLeadTests
{
    [Fact]
    public void Stages_and_labels_follow_the_case_type_and_lead_kind()
    {
        Assert.Equal(CaseStatus.New, CaseService.StatusesFor(CaseType.Enquiry)[0]);
        Assert.Contains(CaseStatus.DemoScheduled, CaseService.StatusesFor(CaseType.Enquiry));
        Assert.DoesNotContain(CaseStatus.DemoScheduled, CaseService.StatusesFor(CaseType.SupportTicket));
        foreach (var t in Enum.GetValues<CaseType>())
            Assert.Equal([CaseStatus.Resolved, CaseStatus.Closed, CaseStatus.Reopened], CaseService.StatusesFor(t).TakeLast(3));

        // Qualified is labelled Contacted on enquiries but keeps its own name on support tickets.
        Assert.Equal("Contacted", CaseService.StatusName(CaseType.Enquiry, CaseStatus.Qualified));
        Assert.Equal("Qualified", CaseService.StatusName(CaseType.SupportTicket, CaseStatus.Qualified));
        Assert.Equal("On hold", CaseService.StatusName(CaseType.SupportTicket, CaseStatus.OnHold));
        Assert.Equal("Demo scheduled", CaseService.StatusName(CaseType.Enquiry, CaseStatus.DemoScheduled));

        // Lead kinds rename the Replied stage. The other kind shows Contacted as Replied and Lost
        // as Closed.
        Assert.Equal("Applied", LeadService.StageName("partner", CaseStatus.Replied));
        Assert.Equal("Shortlisted", LeadService.StageName("vendor", CaseStatus.Replied));
        Assert.Equal("Closed", LeadService.StageName("other", CaseStatus.Lost));
        Assert.Equal("Replied", LeadService.StageName("other", CaseStatus.Contacted));
        Assert.Equal("In trial", LeadService.StageName("customer", CaseStatus.InTrial));
        Assert.DoesNotContain(CaseStatus.Won, LeadService.Stages);
    }

    [Fact]
    public void Escalation_ladder_and_elapsed_spans()
    {
        // Of rungs at 50, 100 and 150 percent, the one at 100 supplies the team, 7.
        Assert.Equal(7, CaseService.ReassignTeam("""[{"afterPercent":50,"reassignTo":3},{"afterPercent":100,"reassignTo":7},{"afterPercent":150,"reassignTo":9}]"""));
        // A rung without reassignTo gives no team, and a fractional percent is not accepted.
        Assert.Null(CaseService.ReassignTeam("""[{"afterPercent":100}]"""));
        Assert.Null(CaseService.ReassignTeam("""[{"afterPercent":100.5,"reassignTo":7}]"""));
        // Null, blank, an object, broken JSON and a bare string all mean no team.
        foreach (var none in new[] { null, " ", "{}", "[", "\"x\"" })
            Assert.Null(CaseService.ReassignTeam(none));

        // Smaller units are dropped, not rounded: 2d 3h 50m prints as 2d 3h, and 5h 20m 59s prints
        // as 5h 20m.
        Assert.Equal("2d 3h", CaseService.Span(new TimeSpan(2, 3, 50, 0)));
        Assert.Equal("5h 20m", CaseService.Span(new TimeSpan(5, 20, 59)));
        // A negative span prints as its size, and a span under a minute still shows as 1m.
        Assert.Equal("42m", CaseService.Span(TimeSpan.FromMinutes(-42)));
        Assert.Equal("1m", CaseService.Span(TimeSpan.FromSeconds(30)));
    }
}
