/*
 * Lets the user pick which Alnotra servers the app uses: one of two named presets, or three typed
 * https addresses for sign-in, admin and console. OnInitialized builds the preset list and works
 * out which preset matches Server.Current. BuildRenderTree draws a posted form whose radio group
 * and text boxes only receive starting values, so SaveAsync reads the submitted choice back from
 * FormBus.Current instead of from component fields. A save that changes the environment signs the
 * user out first, then calls Server.Set and then OnSaved. A typed address that is not absolute
 * https stops the save and shows a message through the Problem component.
 */
namespace Alnotra.Ops.Ui.Shell;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using Alnotra.Ops.Client;
using Alnotra.Ops.Ui.Services;
using Alnotra.Ui.Components.Kit;

/// <summary>
/// Chooses (or types) the Alnotra the app talks to.
/// </summary>
public class ServerSettings : ComponentBase
{
    /// <summary>
    /// Radio value picked in OnInitialized; SaveAsync uses it only when no posted form is
    /// available.
    /// </summary>
    private string preset = "production";
    /// <summary>
    /// Option values here must match the cases SaveAsync switches on: "production" and "local",
    /// with any other value treated as custom.
    /// </summary>
    private IReadOnlyList<OxOption> presets = [];
    /// <summary>
    /// Null until a typed address fails validation, then passed straight to Problem at the top of
    /// the form.
    /// </summary>
    private string? error;
    /// <summary>
    /// Controls only whether the three address boxes are drawn; it starts true when the current
    /// server matches neither preset, and the Type/Hide addresses button flips it.
    /// </summary>
    private bool custom;

    /// <summary>Fires once the choice is saved and active.</summary>
    [Parameter] public EventCallback OnSaved { get; set; }

    /// <summary>Fires when Back is pressed; the button only shows when this is bound.</summary>
    [Parameter] public EventCallback OnCancel { get; set; }

    [Inject] private OpsAuth Auth { get; set; } = default!;
    [Inject] private OpsServer Server { get; set; } = default!;

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can diff one render against
    /// the next; keep each one constant and unique when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ops-server");
        builder.AddMarkupContent(2, "<h2 style=\"font-size:18px;margin:0 0 8px\">Server</h2>\n    ");
        builder.AddMarkupContent(3, "<p class=\"hint\">The Alnotra the app signs in to. Production is right for everyone except developers.</p>\n    ");
        builder.OpenComponent<Problem>(4);
        builder.AddComponentParameter(5, "Text", error);
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\n    ");

        builder.OpenElement(7, "form");
        builder.AddAttribute(8, "method", "post");
        // Submitting runs SaveAsync, and novalidate turns off browser validation, so the https
        // check in SaveAsync is the only check the addresses get.
        builder.AddAttribute(9, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SaveAsync));
        builder.AddAttribute(10, "novalidate");

        builder.OpenComponent<OxRadioGroup>(11);
        builder.AddComponentParameter(12, "Name", "preset");
        builder.AddComponentParameter(13, "Label", "Alnotra");
        builder.AddComponentParameter(14, "Value", preset);
        builder.AddComponentParameter(15, "Options", presets);
        builder.CloseComponent();

        // The boxes are prefilled from the active server, so opening them while a preset is active
        // shows that preset's addresses as a starting point for editing.
        if (custom)
        {
            builder.OpenComponent<OxTextBox>(16);
            builder.AddComponentParameter(17, "Name", "identity");
            builder.AddComponentParameter(18, "Id", "s-id");
            builder.AddComponentParameter(19, "Label", "Sign-in (Alnotra.Identity)");
            builder.AddComponentParameter(20, "Value", Server.Current.IdentityUrl);
            builder.AddComponentParameter(21, "Type", "url");
            builder.AddComponentParameter(22, "Mono", true);
            builder.CloseComponent();
            builder.AddMarkupContent(23, "\n            ");

            builder.OpenComponent<OxTextBox>(24);
            builder.AddComponentParameter(25, "Name", "admin");
            builder.AddComponentParameter(26, "Id", "s-admin");
            builder.AddComponentParameter(27, "Label", "Admin");
            builder.AddComponentParameter(28, "Value", Server.Current.AdminUrl);
            builder.AddComponentParameter(29, "Type", "url");
            builder.AddComponentParameter(30, "Mono", true);
            builder.CloseComponent();
            builder.AddMarkupContent(31, "\n            ");

            builder.OpenComponent<OxTextBox>(32);
            builder.AddComponentParameter(33, "Name", "console");
            builder.AddComponentParameter(34, "Id", "s-console");
            builder.AddComponentParameter(35, "Label", "Console");
            builder.AddComponentParameter(36, "Value", Server.Current.ConsoleUrl);
            builder.AddComponentParameter(37, "Type", "url");
            builder.AddComponentParameter(38, "Mono", true);
            builder.CloseComponent();
        }

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "style", "display:flex;gap:8px;margin-top:12px;flex-wrap:wrap");

        builder.OpenComponent<OxButton>(41);
        builder.AddComponentParameter(42, "Type", "submit");
        builder.AddComponentParameter(43, "Text", "Save");
        builder.AddComponentParameter(44, "Icon", "save");
        builder.AddComponentParameter(45, "Variant", ButtonVariant.Primary);
        builder.CloseComponent();
        builder.AddMarkupContent(46, "\n            ");

        builder.OpenComponent<OxButton>(47);
        // Only shows or hides the boxes; the radio choice still decides whether the typed
        // addresses are used.
        builder.AddComponentParameter(48, "Text", custom ? "Hide addresses" : "Type addresses");
        builder.AddComponentParameter(49, "Icon", "edit");
        builder.AddComponentParameter(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { custom = !custom; }));
        builder.CloseComponent();

        // Back is drawn only when the parent bound OnCancel.
        if (OnCancel.HasDelegate)
        {
            builder.OpenComponent<OxButton>(51);
            builder.AddComponentParameter(52, "Text", "Back");
            builder.AddComponentParameter(53, "Variant", ButtonVariant.Quiet);
            builder.AddComponentParameter(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnCancel.InvokeAsync()));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(55, "\n    ");

        // Shows the addresses of the active server, which change only after a successful save, not
        // while the user is typing.
        builder.OpenComponent<OxDetails>(56);
        builder.AddComponentParameter(57, "Columns", 1);
        builder.AddComponentParameter(58, "CssClass", "small ops-mt");
        builder.AddAttribute(59, "ChildContent", (RenderFragment)(details =>
        {
            details.OpenComponent<OxDetail>(60);
            details.AddComponentParameter(61, "Label", "Sign-in");
            details.AddComponentParameter(62, "Value", Server.Current.IdentityUrl);
            details.AddComponentParameter(63, "Mono", true);
            details.CloseComponent();
            details.AddMarkupContent(64, "\n        ");

            details.OpenComponent<OxDetail>(65);
            details.AddComponentParameter(66, "Label", "Admin");
            details.AddComponentParameter(67, "Value", Server.Current.AdminUrl);
            details.AddComponentParameter(68, "Mono", true);
            details.CloseComponent();
            details.AddMarkupContent(69, "\n        ");

            details.OpenComponent<OxDetail>(70);
            details.AddComponentParameter(71, "Label", "Console");
            details.AddComponentParameter(72, "Value", Server.Current.ConsoleUrl);
            details.AddComponentParameter(73, "Mono", true);
            details.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        presets =
        [
            new OxOption("production", "Production (prod.example)"),
            new OxOption("local", Server.Local.Name),
            new OxOption("custom", "Other addresses"),
        ];

        var current = Server.Current;
        // Example: if Server.Current equals Server.Local, preset becomes "local" and custom is
        // false, so the address boxes start hidden; an environment that matches neither preset
        // becomes "custom" and the boxes start shown.
        preset = current == OpsServer.Production
            ? "production"
            : current == Server.Local ? "local" : "custom";
        custom = preset == "custom";
    }

    private async Task SaveAsync()
    {
        // Values are read from the posted form because the inputs above are not bound back to this
        // component.
        var form = FormBus.Current;
        var chosen = form?["preset"].ToString() ?? preset;

        OpsEnvironment environment;
        switch (chosen)
        {
            case "production":
                environment = OpsServer.Production;
                break;
            case "local":
                environment = Server.Local;
                break;
            default:
                // Whatever was typed becomes the custom address; each one must be https.
                environment = new OpsEnvironment(
                    "Custom",
                    Text(form, "identity", Server.Current.IdentityUrl),
                    Text(form, "admin", Server.Current.AdminUrl),
                    Text(form, "console", Server.Current.ConsoleUrl));

                foreach (var url in new[] { environment.IdentityUrl, environment.AdminUrl, environment.ConsoleUrl })
                {
                    if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)
                        || uri.Scheme != Uri.UriSchemeHttps)
                    {
                        error = "\"" + url + "\" is not an https address.";
                        return;
                    }
                }
                break;
        }

        // Choosing the environment that is already active skips sign-out and Set but still raises
        // OnSaved.
        if (environment != Server.Current)
        {
            // A session for one server is not a session for another, and sending
            // a token to a server that did not issue it fails in confusing ways.
            if (Auth.IsSignedIn)
            {
                await Auth.SignOutAsync();
            }
            Server.Set(environment);
        }

        // Runs after Server.Set, so the handler sees the new environment.
        await OnSaved.InvokeAsync();
    }

    private static string Text(IFormCollection? form, string key, string fallback)
    {
        var value = form?[key].ToString();
        return value is { Length: > 0 } ? value.Trim() : fallback;
    }
}
