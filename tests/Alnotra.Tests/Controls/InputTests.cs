/*
 * Drives the library's input components under the shared test context: the number box, the phone
 * box and the typeahead picker. The number box applies Indian grouping, bounds and select-on-draw
 * after a server-side focus. The phone box handles country codes and Indian mobile rules, and the
 * picker covers keyboard moves, add-new and stale searches. Each test focuses, types and blurs as
 * a user would and checks displayed text, raised callbacks and script calls.
 */
using Alnotra.Controls;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Alnotra.Tests.Controls;

public class InputTests : ControlsContext
{
    [Fact]
    public void Number_box_groups_on_leave_and_passes_on_only_good_values()
    {
        var changes = new List<decimal?>();
        string? problem = null;
        // Min 10 is checked on leaving, and OnInvalid receives the message that is shown.
        var cut = Render<OcNumberBox>(ps => ps
            .Add(p => p.Value, 1234567.5m)
            .Add(p => p.Min, 10m)
            .Add(p => p.ValueChanged, v => changes.Add(v))
            .Add(p => p.OnInvalid, s => problem = s));
        string Text() => cut.Find("input").GetAttribute("value")!;

        // Unfocused, the value shows grouped with two decimals, and that decimal count goes to
        // attachNumber as its third argument.
        Assert.Equal("12,34,567.50", Text());
        Assert.Equal(2, Module.VerifyInvoke("attachNumber").Arguments[2]);

        cut.Find("input").Focus();
        // Focus shows the value ungrouped so it can be edited.
        Assert.Equal("1234567.50", Text());
        cut.Find("input").Input("12a,345.678");
        // Stray letters and commas are dropped, and the raised value keeps all three typed
        // decimals; rounding waits for leaving.
        Assert.Equal(12345.678m, changes[^1]);
        // The value coming back while the user is in the box leaves the typing alone.
        cut.Render(ps => ps.Add(p => p.Value, 12345.678m));
        // While focused the box keeps the cleaned typed text instead of reformatting the echoed
        // value.
        Assert.Equal("12,345.678", Text());
        cut.Find("input").Blur();
        // Leaving rounds to two decimals, regroups, and raises the rounded value.
        Assert.Equal("12,345.68", Text());
        Assert.Equal(12345.68m, changes[^1]);

        // Out of bounds and negative: not passed on while typing, marked on leaving.
        var count = changes.Count;
        cut.Find("input").Focus();
        cut.Find("input").Input("5");
        cut.Find("input").Blur();
        // A value below Min is never raised; leaving adds oc-invalid and reports the bound as
        // formatted text.
        Assert.Equal(count, changes.Count);
        Assert.Equal("At least 10.00.", problem);
        Assert.Contains("oc-invalid", cut.Find("input").ClassName);
        cut.Find("input").Focus();
        cut.Find("input").Input("-50");
        cut.Find("input").Blur();
        // -50 is also below Min, yet the negative message is the one reported.
        Assert.Equal("Cannot be negative.", problem);

        // Blank is no value, not nought.
        cut.Find("input").Focus();
        cut.Find("input").Input("");
        // Clearing raises null at once, and leaving an empty box is not marked invalid despite the
        // Min.
        Assert.Null(changes[^1]);
        cut.Find("input").Blur();
        Assert.DoesNotContain("oc-invalid", cut.Find("input").ClassName);
    }

    // A focus set from server code, as after a pick, can reach the browser before the render that
    // fills the box: the box selects once that render is drawn, so typing replaces the value. The
    // host focuses the box from its own after-render, which comes before the box's.
    [Fact]
    public void Number_box_filled_after_its_focus_selects_once_drawn()
    {
        var cut = Render<FocusOnDraw>();
        // The second render fills the box and arms a one-shot focus for the host's next
        // after-render.
        cut.Render(ps => ps.Add(p => p.Value, 1m).Add(p => p.Drawn, () => cut.Find("input").Focus()));

        Assert.Equal("1.00", cut.Find("input").GetAttribute("value"));
        // The script's focus call carries true as its second argument, the select made once the
        // filled box is drawn.
        Assert.True((bool)Module.VerifyInvoke("focus").Arguments[1]!);
    }

    private sealed class FocusOnDraw : ComponentBase
    {
        [Parameter] public decimal? Value { get; set; }
        [Parameter] public Action? Drawn { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OcNumberBox>(0);
            builder.AddComponentParameter(1, nameof(OcNumberBox.Value), Value);
            builder.CloseComponent();
        }

        // Once: the focus's own render comes back here.
        protected override void OnAfterRender(bool firstRender)
        {
            // Clearing the property before invoking stops the render caused by the focus from
            // running the callback again.
            var drawn = Drawn;
            Drawn = null;
            drawn?.Invoke();
        }
    }

    [Fact]
    public async Task Phone_box_cleans_digits_joins_the_code_and_checks_on_leave()
    {
        string? phone = null;
        var cut = Render<OcPhoneBox>(ps => ps
            .Add(p => p.Required, true)
            .Add(p => p.ValueChanged, v => phone = v));
        // Returns the alert text, or null when there is none; a second alert would make
        // SingleOrDefault throw.
        string? Alert() => cut.FindAll("[role=alert]").SingleOrDefault()?.TextContent;

        Module.VerifyInvoke("attachDigits");
        // Required and empty is invalid, but no alert shows until Validate runs, so an untouched
        // form is not marked.
        Assert.False(cut.Instance.IsValid);
        Assert.Null(Alert());
        Assert.False(await cut.InvokeAsync(cut.Instance.Validate));
        Assert.Equal("Enter the mobile number.", Alert());

        // A +91 or 0091 prefix and a trunk 0 after the code are stripped to leave ten digits,
        // which are raised joined to the code.
        cut.Find("input").Input("+91 90000 00000");
        Assert.Equal("+919000000000", phone);
        Assert.Null(Alert());
        cut.Find("input").Input("0091 90000 00000");
        Assert.Equal("+919000000000", phone);
        cut.Find("input").Input("+91 0 90000 00000");
        Assert.Equal("+919000000000", phone);

        cut.Find("input").Input("512345678");
        cut.Find("input").Blur();
        // Nine digits fail on leaving. Once an alert shows, typing rechecks at once, so ten digits
        // starting with 5 get the starting-digit message.
        Assert.Equal("Enter all 10 digits.", Alert());
        cut.Find("input").Input("5123456789");
        Assert.Equal("A mobile number starts with 6, 7, 8 or 9.", Alert());

        // Another code takes its own lengths, and no Indian rule.
        cut.Find("select").Change("+60");
        // Switching the code rejoins the digits already typed, and +60's nine-to-ten-digit lengths
        // replace the Indian rules.
        Assert.Equal("+605123456789", phone);
        Assert.Null(Alert());
        cut.Find("input").Input("123");
        Assert.Equal("Enter 9 to 10 digits.", Alert());
        cut.Find("input").Input("");
        // Empty input raises null, not the bare code.
        Assert.Null(phone);

        // A held number splits into its code and digits.
        cut.Render(ps => ps.Add(p => p.Value, "+447700900123"));
        // A held +44 number selects that code, shows the rest, and passes validation without an
        // alert.
        Assert.Equal("+44", cut.Find("select").GetAttribute("value"));
        Assert.Equal("7700900123", cut.Find("input").GetAttribute("value"));
        Assert.True(cut.Instance.IsValid);
        Assert.Null(Alert());
    }

    public sealed record Party(string Name);

    private static readonly Party[] Parties = [new("Shoreline Hardware"), new("Shoreline Home Centre"), new("Galaxy Colours")];

    /// <summary>
    /// Matches any part of a name in any case over three fixed parties and answers without delay.
    /// </summary>
    private static Task<IReadOnlyList<Party>> Find(string q) =>
        Task.FromResult<IReadOnlyList<Party>>(Parties.Where(p => p.Name.Contains(q, StringComparison.OrdinalIgnoreCase)).ToList());

    [Fact]
    public void Picker_searches_moves_picks_and_adds()
    {
        Party? chosen = null;
        string? added = null;
        // DebounceMs 0 searches on every keystroke. AddNew records the text it receives and
        // returns a party built from it.
        var cut = Render<OcPicker<Party>>(ps => ps
            .Add(p => p.Search, (q, ct) => Find(q))
            .Add(p => p.Text, p => p.Name)
            .Add(p => p.DebounceMs, 0)
            .Add(p => p.AddNew, text => Task.FromResult(new Party(added = text)))
            .Add(p => p.ValueChanged, v => chosen = v));
        var input = () => cut.Find("input");

        Module.VerifyInvoke("attachPicker");
        input().Focus();
        input().Input("sh");
        // Only two names contain sh, so the third option is the add row. The first option is
        // active on opening, as the -o0 suffix shows.
        cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("li[role=option]").Count));
        Assert.EndsWith("-o0", input().GetAttribute("aria-activedescendant"));
        input().KeyDown(new KeyboardEventArgs { Key = "ArrowDown" });
        input().KeyDown(new KeyboardEventArgs { Key = "PageDown" });
        // PageDown after ArrowDown stops at the last option, index 2, rather than wrapping;
        // ArrowUp then makes the second party active.
        Assert.EndsWith("-o2", input().GetAttribute("aria-activedescendant"));
        input().KeyDown(new KeyboardEventArgs { Key = "ArrowUp" });
        input().KeyDown(new KeyboardEventArgs { Key = "Enter" });
        Assert.Equal("Shoreline Home Centre", chosen?.Name);
        Assert.Equal("Shoreline Home Centre", input().GetAttribute("value"));
        // Picking closes the list, shows the chosen name and asks the script to move focus to the
        // next field.
        Assert.Empty(cut.FindAll("ul"));
        Module.VerifyInvoke("focusNext");

        // Nothing matches: the add option is first, and Enter makes the new one from the typed text.
        cut.Render(ps => ps.Add(p => p.Value, chosen));
        input().Input(" Zen ");
        cut.WaitForAssertion(() => Assert.Contains("No match", cut.Markup));
        // The typed text is trimmed before the party is made. With no match the add option is
        // active, so Enter adds rather than picks.
        input().KeyDown(new KeyboardEventArgs { Key = "Enter" });
        Assert.Equal("Zen", added);
        Assert.Equal("Zen", chosen?.Name);

        // Esc closes; leaving an emptied box clears the value; abandoned text snaps back.
        cut.Render(ps => ps.Add(p => p.Value, chosen));
        input().Input("ga");
        // The :not selector leaves out the add row, so exactly one party matches ga.
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("li.oc-picker__option:not(.oc-picker__add)")));
        input().KeyDown(new KeyboardEventArgs { Key = "Escape" });
        Assert.Empty(cut.FindAll("ul"));
        input().Blur();
        // Leaving unpicked text after Escape restores the chosen name; only an emptied box clears
        // the value to null.
        Assert.Equal("Zen", input().GetAttribute("value"));
        input().Focus();
        input().Input("");
        input().Blur();
        Assert.Null(chosen);
    }

    [Fact]
    public void Picker_drops_the_answer_of_a_superseded_search()
    {
        // The search for s stays pending until it is completed by hand.
        var slow = new TaskCompletionSource<IReadOnlyList<Party>>();
        var cut = Render<OcPicker<Party>>(ps => ps
            .Add(p => p.Search, (q, ct) => q == "s" ? slow.Task : Find(q))
            .Add(p => p.Text, p => p.Name)
            .Add(p => p.DebounceMs, 0));

        cut.Find("input").Focus();
        cut.Find("input").Input("s");
        // While a search is pending the list shows a searching note.
        Assert.Contains("Searching…", cut.Markup);
        cut.Find("input").Input("gal");
        cut.WaitForAssertion(() => Assert.Contains("Galaxy Colours", cut.Markup));
        // The earlier search completes after the later one has drawn and must not replace it: the
        // single later match stays and no earlier results appear.
        cut.InvokeAsync(() => slow.SetResult(Parties));
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll("li[role=option]")));
        Assert.DoesNotContain("Shoreline", cut.Markup);
    }
}
