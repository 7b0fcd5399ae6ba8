/*
 * Renders the shared Blazor controls under bUnit and drives them as a user or the browser script
 * would: the period bar, the modal, hot keys, draft autosave and the gallery page. Each test
 * inherits a context whose clock is stopped and whose JavaScript module answers loosely. Script
 * calls are recorded in Module.Invocations and asserted by name rather than run. Callbacks the
 * browser would make are invoked directly on the component instance. DisposeComponentsAsync is
 * used to check the release call each control makes when torn down.
 */
using System.Text.Json;
using Alnotra.Controls;
using Alnotra.Controls.Periods;
using Alnotra.Controls.Services;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Alnotra.Tests.Controls;

public class ComponentTests : ControlsContext
{
    [Fact]
    public void Period_bar_fills_named_periods_and_checks_custom_dates()
    {
        // ValueChanged and OnShow are collected separately, to show that changing the period does
        // not by itself raise a show.
        var values = new List<PeriodSelection>();
        var shown = new List<PeriodSelection>();
        var cut = Render<OcPeriodBar>(ps => ps
            .Add(p => p.ValueChanged, v => values.Add(v))
            .Add(p => p.OnShow, v => shown.Add(v)));
        // Reads the value attribute of both date inputs, in From, To order.
        string[] Dates() => cut.FindAll("input[type=date]").Select(i => i.GetAttribute("value")!).ToArray();
        var show = () => cut.Find("button.oc-period__show");

        // A blank bar starts on this month, by the host's clock.
        Assert.Equal(new PeriodSelection("THIS_MONTH", new(2025, 2, 1), new(2025, 2, 28)), Assert.Single(values));
        // While a named period is chosen the date boxes are read-only.
        Assert.True(cut.Find("input[type=date]").HasAttribute("readonly"));

        // The financial year is resolved from the stopped clock as a year running April through
        // March, so the host's month falls in the year that began the previous April.
        cut.Find("select").Change("THIS_FY");
        Assert.Equal(new PeriodSelection("THIS_FY", new(2024, 4, 1), new(2025, 3, 31)), values[^1]);
        Assert.Empty(shown);
        // Only the Show button raises OnShow, and it carries the latest selection.
        show().Click();
        Assert.Equal(values[^1], Assert.Single(shown));

        // Named periods own their dates; Custom reads the boxes.
        cut.FindAll("input[type=date]")[0].Change("2020-01-01");
        // A date typed while a named period is selected is ignored; both boxes still show the
        // financial year's bounds.
        Assert.Equal(["2024-04-01", "2025-03-31"], Dates());
        cut.Find("select").Change("CUSTOM");
        // With From after To the bar shows an alert and disables Show.
        cut.FindAll("input[type=date]")[0].Change("2025-05-01");
        Assert.Equal("The From date is after the To date.", cut.Find("[role=alert]").TextContent);
        Assert.True(show().HasAttribute("disabled"));
        // The count is taken so the next assertions prove that fixing the range raised exactly one
        // new ValueChanged.
        var count = values.Count;
        cut.FindAll("input[type=date]")[1].Change("2025-05-31");
        Assert.Empty(cut.FindAll("[role=alert]"));
        Assert.Equal(new PeriodSelection("CUSTOM", new(2025, 5, 1), new(2025, 5, 31)), values[^1]);
        Assert.Equal(count + 1, values.Count);

        // A value from outside is taken in; a named one is resolved again against today.
        cut.Render(ps => ps.Add(p => p.Value, new PeriodSelection("PREV_FY", Today, Today)));
        // The dates carried by the incoming value are ignored and recomputed from the clock,
        // giving the financial year before the current one.
        Assert.Equal(["2023-04-01", "2024-03-31"], Dates());
    }

    [Fact]
    public async Task Modal_opens_through_the_script_and_reports_every_close()
    {
        // Every OpenChanged value is recorded, to count how often the modal reports a close.
        var changes = new List<bool>();
        var cut = Render<OcModal>(ps => ps
            .Add(p => p.Title, "New customer")
            .Add(p => p.OpenChanged, v => changes.Add(v))
            .Add(p => p.ChildContent, "<input id=\"name\">"));

        // While closed, the child content is not rendered and no dialog script is called.
        Assert.Empty(cut.FindAll("#name"));
        Assert.Empty(Module.Invocations["showDialog"]);

        cut.Render(ps => ps.Add(p => p.Open, true));
        Assert.Single(cut.FindAll("#name"));
        Assert.Single(Module.Invocations["showDialog"]);

        // The close button asks the browser; the parameter follows when the browser says it closed.
        cut.Find("button[aria-label=Close]").Click();
        // Clicking close only asks the script to close the dialog; OpenChanged waits for the
        // browser's close callback, invoked here by hand.
        Assert.Single(Module.Invocations["closeDialog"]);
        Assert.Empty(changes);
        await cut.Instance.OnDialogClosed();
        Assert.Equal([false], changes);

        // A parent that keeps Open true has it shown again; one that sets it false closes it, quietly.
        Assert.Equal(2, Module.Invocations["showDialog"].Count);
        // Setting Open false from the parent calls closeDialog again but raises no OpenChanged,
        // since the change came from the parent.
        cut.Render(ps => ps.Add(p => p.Open, false));
        Assert.Equal(2, Module.Invocations["closeDialog"].Count);
        Assert.Single(changes);

        await DisposeComponentsAsync();
        // Disposing releases the dialog in the script module.
        Assert.Single(Module.Invocations["releaseDialog"]);
    }

    [Fact]
    public async Task Hot_keys_bind_their_chords_and_route_the_pressed_one()
    {
        var ran = new List<string>();
        // Chords are given in mixed case; the attach call below shows them lower-cased.
        HotKey[] keys = [new("ctrl+S", () => { ran.Add("save"); return Task.CompletedTask; }),
                         new("F2", () => { ran.Add("first"); return Task.CompletedTask; })];
        var cut = Render<OcHotKeys>(ps => ps.Add(p => p.Keys, keys));

        var attach = Module.VerifyInvoke("attachHotkeys");
        // The third argument of attachHotkeys is the list of chords the script should listen for.
        Assert.Equal(["ctrl+s", "f2"], (string[])attach.Arguments[2]!);
        // The script reports chords lower-cased; an unbound chord is ignored without error.
        await cut.Instance.OnHotKey("ctrl+s");
        await cut.Instance.OnHotKey("f5");
        Assert.Equal(["save"], ran);

        // Reordering is no change; disabling releases every chord.
        cut.Render(ps => ps.Add(p => p.Keys, keys.Reverse().ToArray()));
        // The chord set is compared regardless of order, so no updateHotkeys call follows the
        // reordering.
        Assert.Empty(Module.Invocations["updateHotkeys"]);
        cut.Render(ps => ps.Add(p => p.Disabled, true));
        // Disabled sends an empty chord list through updateHotkeys, and a later press does
        // nothing.
        Assert.Empty((string[])Module.VerifyInvoke("updateHotkeys").Arguments[1]!);
        await cut.Instance.OnHotKey("ctrl+s");
        Assert.Single(ran);

        await DisposeComponentsAsync();
        // The first attach argument identifies the registration, and detach on dispose passes the
        // same one.
        Assert.Equal(attach.Arguments[0], Module.VerifyInvoke("detachHotkeys").Arguments[0]);

        // The host whose action changed its state shows the change.
        var host = Render<HotKeyHost>();
        // Running the host's action from the child must re-render the host, so the markup shows
        // the incremented count.
        await host.FindComponent<OcHotKeys>().Instance.OnHotKey("ctrl+s");
        Assert.Equal("Saved 1", host.Markup);
    }

    /// <summary>
    /// A parent whose markup depends on state that a hot-key action changes.
    /// </summary>
    private sealed class HotKeyHost : ComponentBase
    {
        private int _saves;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OcHotKeys>(0);
            // A new HotKey array is built on every render; its action closes over the host's
            // counter.
            builder.AddComponentParameter(1, nameof(OcHotKeys.Keys), new HotKey[] { new("ctrl+s", () => { _saves++; return Task.CompletedTask; }) });
            builder.CloseComponent();
            builder.AddContent(2, $"Saved {_saves}");
        }
    }

    [Fact]
    public async Task Draft_autosave_offers_a_found_draft_and_keeps_changes()
    {
        // Registers an in-memory draft store, seeded with one valid draft and one unreadable one
        // under a second key.
        var store = new InMemoryDraftStore();
        Services.AddSingleton<IDraftStore>(store);
        await store.SaveAsync("k", JsonSerializer.Serialize(new List<TestLine> { new() { Name = "kept" } }));
        await store.SaveAsync("broken", "{not json");

        List<TestLine>? found = null;
        var model = new List<TestLine> { new() };
        // The short interval keeps the save loop fast enough for the polling checks below.
        var cut = Render<OcDraftAutosave<List<TestLine>>>(ps => ps
            .Add(p => p.Key, "k")
            .Add(p => p.Model, model)
            .Add(p => p.Interval, TimeSpan.FromMilliseconds(20))
            .Add(p => p.OnDraftFound, d => found = d));
        // On start, the stored draft for the key is deserialized and handed to OnDraftFound.
        cut.WaitForAssertion(() => Assert.Equal("kept", found?[0].Name));

        // The model is mutated in place; the autosave detects the change itself, without any
        // parameter update.
        model[0].Name = "typed";
        await Eventually(async () => (await store.LoadAsync("k"))?.Contains("typed") == true);

        // Cleared stays cleared until the model changes again.
        await cut.InvokeAsync(cut.Instance.ClearAsync);
        await Task.Delay(100);
        Assert.Null(await store.LoadAsync("k"));
        // Changing the model again restarts saving under the same key.
        model[0].Qty = 3;
        await Eventually(async () => (await store.LoadAsync("k"))?.Contains("3") == true);

        // An unreadable draft is no draft, and an untouched form is not written.
        var none = false;
        Render<OcDraftAutosave<List<TestLine>>>(ps => ps
            .Add(p => p.Key, "broken")
            .Add(p => p.Model, new List<TestLine> { new() })
            .Add(p => p.Interval, TimeSpan.FromMilliseconds(20))
            .Add(p => p.OnDraftFound, _ => none = true));
        // The wait spans several intervals: the broken draft is neither offered nor overwritten,
        // since the untouched model is not written.
        await Task.Delay(100);
        Assert.False(none);
        Assert.Equal("{not json", await store.LoadAsync("broken"));
    }

    // The autosave writes without rendering, so the check polls rather than waits for a render.
    private static async Task Eventually(Func<Task<bool>> check)
    {
        // Polls up to 100 times, 20 ms apart, then asserts once more so that a timeout fails on
        // the check's last answer.
        for (var i = 0; i < 100 && !await check(); i++) await Task.Delay(20);
        Assert.True(await check());
    }

    [Fact]
    public async Task Gallery_renders_and_its_picker_adds_a_party_through_the_modal()
    {
        var cut = Render<OcGallery>();

        // The gallery renders six sections and registers its own hot keys, in the order f4, f2.
        Assert.Equal(6, cut.FindAll("section").Count);
        Assert.Empty(cut.FindAll(".oc-scan"));
        Assert.Equal(["f4", "f2"], (string[])Module.VerifyInvoke("attachHotkeys").Arguments[2]!);

        var party = cut.Find("#gallery-party");
        party.Focus();
        // Typing a name with no match shows No match; Enter then opens the add modal with the
        // typed text prefilled.
        party.Input("Zen");
        cut.WaitForAssertion(() => Assert.Contains("No match", cut.Markup));
        // The KeyDown task stays pending while the modal is open, and completes once the primary
        // button saves the new party.
        var adding = cut.Find("#gallery-party").KeyDownAsync(new KeyboardEventArgs { Key = "Enter" });
        cut.WaitForAssertion(() => cut.Find("#gallery-new-name"));
        Assert.Equal("Zen", cut.Find("#gallery-new-name").GetAttribute("value"));
        cut.Find("#gallery-new-city").Change("Bhopal");
        cut.Find(".oc-modal__foot .oc-btn--primary").Click();
        await adding;
        cut.WaitForAssertion(() => Assert.Contains("Selected: Zen", cut.Markup));

        // The Check button reports that nothing needs fixing.
        cut.FindAll("button").Single(b => b.TextContent == "Check").Click();
        Assert.Contains("Nothing to fix.", cut.Markup);
    }
}
