using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Alnotra.Ui.Components.Kit;

/// <summary>A progress rail showing which step a flow is on, and which are done.</summary>
public class OxSteps : ComponentBase
{
    /// <summary>The step names, in order, first step first.</summary>
    [Parameter, EditorRequired] public IReadOnlyList<string> Steps { get; set; } = [];

    /// <summary>Which step is current (zero-based). Steps before it read as done, steps after as upcoming.</summary>
    [Parameter] public int Current { get; set; }

    /// <summary>When set, each done step becomes a link to this address instead of plain text. Lets a wizard navigate back to a step it already finished.</summary>
    [Parameter] public Func<int, string>? HrefForStep { get; set; }

    /// <summary>The accessible name for the progress group, for example "Setup progress".</summary>
    [Parameter] public string Label { get; set; } = "Progress";

    /// <summary>Optional extra classes, appended to the rail's own.</summary>
    [Parameter] public string? CssClass { get; set; }

    /// <summary>
    /// Each step's state comes only from its index against Current. With Current 2 and four steps,
    /// steps 0 and 1 are done, 2 is current and 3 is upcoming. A Current past the last index marks
    /// every step done. A negative Current marks none done and none current.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers are fixed per source position. Every loop pass reuses them, so Blazor's
        // diff matches list items by their order.
        __builder.OpenElement(0, "ol");
        // A null CssClass concatenates as empty, which leaves only the rail's own class.
        __builder.AddAttribute(1, "class", "oxk-steps " + CssClass);
        __builder.AddAttribute(2, "aria-label", Label);
        for (var i = 0; i < Steps.Count; i++)
        {
            // The shown number is one-based, so index 0 reads "1".
            var number = i + 1;
            var state = i < Current ? "done" : i == Current ? "current" : "";
            // HrefForStep is called only for done steps. The current and upcoming steps stay plain
            // text even when it is set.
            var href = HrefForStep != null && i < Current ? HrefForStep(i) : null;
            __builder.OpenElement(3, "li");
            __builder.AddAttribute(4, "class", state);
            // A null value makes Blazor omit the attribute, so only the current step carries
            // aria-current.
            __builder.AddAttribute(5, "aria-current", i == Current ? "step" : null);
            if (href != null)
            {
                __builder.OpenElement(6, "a");
                __builder.AddAttribute(7, "href", href);
                __builder.AddAttribute(8, "class", "oxk-step-link");
                __builder.OpenElement(9, "span");
                __builder.AddAttribute(10, "class", "oxk-step-no");
                if (i < Current)
                {
                    __builder.OpenComponent<Icon>(11);
                    __builder.AddComponentParameter(12, "Name", "check");
                    __builder.AddComponentParameter(13, "Size", 14);
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.AddContent(14, number);
                }
                __builder.CloseElement();
                __builder.OpenElement(15, "span");
                __builder.AddAttribute(16, "class", "oxk-step-text");
                __builder.AddContent(17, Steps[i]);
                __builder.CloseElement();
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(18, "span");

                __builder.OpenElement(19, "span");
                __builder.AddAttribute(20, "class", "oxk-step-no");
                if (i < Current)
                {
                    __builder.OpenComponent<Icon>(21);
                    __builder.AddComponentParameter(22, "Name", "check");
                    __builder.AddComponentParameter(23, "Size", 14);
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.AddContent(24, number);
                }
                __builder.CloseElement();

                __builder.OpenElement(25, "span");
                __builder.AddAttribute(26, "class", "oxk-step-text");
                __builder.AddContent(27, Steps[i]);
                __builder.CloseElement();

                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
    }

}
