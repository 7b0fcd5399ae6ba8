/*
 * Admin code for enquiry forms. Listing and saving go through the ops gateway under named
 * operations, while static helpers read the form's stored field and allowed-origin JSON, check a
 * request origin against it, and build a pasteable HTML and script snippet. EmbedHtml takes its
 * inputs from Fields, so a form whose field JSON does not parse still renders, but only with the
 * hidden inputs, the submit button and the script. The script ties itself to its own form through
 * the escaped code, fetches a token into _ts on load and after each accepted submit, and posts
 * everything back to the same action URL.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Common.Validation;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Cases;

/// <summary>Admin management for enquiry forms: list, upsert, and the
/// generated embed snippet every non-developer is handed.</summary>
public sealed class EnquiryFormService(IOpsGateway gw)
{
    /// <summary>
    /// Each gateway call names its operation by a string; the flag passed here is false, while
    /// SaveAsync passes true.
    /// </summary>
    public Task<IReadOnlyList<EnquiryForm>> ListAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<EnquiryForm>>("EnquiryFormService.ListAsync", false, [], ct);

    /// <summary>Create (id null) or update.</summary>
    public Task<Result<EnquiryForm>> SaveAsync(int? id, string code, string name,
        CaseType type, string origins, string successMessage, int? teamId, bool isActive,
        CancellationToken ct = default, bool? requireCaptcha = null,
        bool? requireOtp = null)
        => gw.CallAsync<Result<EnquiryForm>>("EnquiryFormService.SaveAsync", true,
                    [id, code, name, type, origins, successMessage, teamId, isActive, requireCaptcha, requireOtp], ct);

    /// <summary>Starter fields an admin refines; simple lead capture that
    /// works before any designer UI exists.</summary>
    public const string DefaultFieldsJson =
        """[{"key":"name","label":{"en":"Your name","hi":"Aapka naam"},"required":true},"""
        + """{"key":"phone","label":{"en":"Mobile number","hi":"Mobile number"},"type":"tel","required":true},"""
        + """{"key":"email","label":{"en":"Email","hi":"Email"},"type":"email"},"""
        + """{"key":"business","label":{"en":"Business name","hi":"Vyapar ka naam"},"required":true},"""
        + """{"key":"city","label":{"en":"City","hi":"Shahar"},"required":true},"""
        + """{"key":"message","label":{"en":"How can we help?","hi":"Hum kaise madad karein?"},"type":"textarea"}]""";

    /// <summary>
    /// Web defaults give camelCase property names and case-insensitive reading, so keys like
    /// "required" bind to FormField's properties.
    /// </summary>
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        // Hindi fields: escape minimally so stored JSON stays readable.
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static IReadOnlyList<FormField> Fields(EnquiryForm f)
    {
        // A JSON literal null becomes an empty list, and malformed text is caught and also gives
        // an empty list, so callers never see a parse error.
        try { return JsonSerializer.Deserialize<List<FormField>>(f.FieldsJson, Json) ?? []; }
        catch (JsonException) { return []; }
    }

    public static IReadOnlyList<string> Origins(EnquiryForm f)
    {
        // An empty list from here makes AllowsOrigin refuse every non-blank origin, because Any
        // over no items is false.
        try { return JsonSerializer.Deserialize<List<string>>(f.AllowedOriginsJson, Json) ?? []; }
        catch (JsonException) { return []; }
    }

    /// <summary>A missing origin is let through. Otherwise an empty origin list
    /// is refused, and malformed JSON denies too (fail closed).</summary>
    public static bool AllowsOrigin(EnquiryForm f, string? origin)
        => string.IsNullOrWhiteSpace(origin)
           || Origins(f).Any(o => o == "*" || string.Equals(
               o.TrimEnd('/'), origin.TrimEnd('/'),
               StringComparison.OrdinalIgnoreCase));

    /// <summary>The embed every marketer pastes: a self-contained form that
    /// posts to ALNOTRA and prints the server's own confirmation text in a
    /// status line, with no framework assumptions on either side.</summary>
    public static string EmbedHtml(EnquiryForm f, string publicBaseUrl)
    {
        // The trailing slash is trimmed first, so a base of "site/" and a code of "spring" give
        // "site/forms/spring" rather than a double slash.
        var action = publicBaseUrl.TrimEnd('/') + "/forms/" + f.Code;
        // The escaped code goes both into the data attribute and into the script's selector, which
        // lets several embedded forms coexist on one page.
        var esc = System.Net.WebUtility.HtmlEncode(f.Code);
        var html = new StringBuilder();
        html.Append(CultureInfo.InvariantCulture, $"<form data-alnotra-form=\"{esc}\" action=\"{System.Net.WebUtility.HtmlEncode(action)}\" method=\"post\">\n");
        foreach (var field in Fields(f))
        {
            // Only the English label is used in the embed; without one, the raw key is shown as
            // the label.
            var labelEn = System.Net.WebUtility.HtmlEncode(field.Label?.En ?? field.Key);
            var name = System.Net.WebUtility.HtmlEncode(field.Key);
            var req = field.Required ? " required" : "";
            // Mobile inputs get a country-code selector named <name>Dial.
            if (field.Type == "tel")
            {
                // For a field keyed "phone" the select is named "phoneDial", which are the two
                // names the script's OTP handler reads.
                html.Append(CultureInfo.InvariantCulture, $"  <label>{labelEn}<span style=\"display:flex;gap:6px\">"
                             + $"<select name=\"{name}Dial\" aria-label=\"Country code\">");
                // There is one option per known country, and the browser preselects the first one.
                foreach (var c in MobileNumber.Countries)
                    html.Append(CultureInfo.InvariantCulture, $"<option value=\"{c.DialCode}\">{System.Net.WebUtility.HtmlEncode(c.IsoCode)} {c.DialCode}</option>");
                // The doubled braces in the interpolated string emit a literal "{10}", so the
                // pattern is exactly ten digits; data-alnotra-mobile marks the input for the
                // script's digit-only filter.
                html.Append(CultureInfo.InvariantCulture, $"</select><input name=\"{name}\" type=\"tel\" inputmode=\"numeric\" maxlength=\"10\" pattern=\"[0-9]{{10}}\" data-alnotra-mobile{req}></span></label>\n");
                // This skips the generic input below so the phone field is not rendered twice.
                continue;
            }
            // Any type other than tel or textarea becomes an input; a missing type falls back to
            // "text", and the type is HTML-encoded because it comes from stored JSON.
            html.Append(field.Type == "textarea"
                ? $"  <label>{labelEn}<textarea name=\"{name}\" rows=\"3\"{req}></textarea></label>\n"
                : $"  <label>{labelEn}<input name=\"{name}\" type=\"{System.Net.WebUtility.HtmlEncode(field.Type ?? "text")}\"{req}></label>\n");
        }
        if (f.RequireOtp)
        {
            // The send button is type="button" so clicking it does not submit the form; the
            // required code input makes the browser block submit until it is filled, and the
            // script fills the hidden challenge from the OTP response.
            html.Append("  <p><button type=\"button\" data-alnotra-otp>Send code to my mobile</button> "
                          + "<label>Code<input name=\"otp_code\" inputmode=\"numeric\" maxlength=\"6\" autocomplete=\"one-time-code\" required></label></p>\n"
                          + "  <input type=\"hidden\" name=\"otp_challenge\">\n");
        }
        // This stays empty in the markup and is filled by the script's token fetch from the action
        // URL plus "/token".
        html.Append("  <input type=\"hidden\" name=\"_ts\">\n");
        // This honeypot is moved off-screen and kept out of tab order, so a person leaves it blank
        // while form-filling bots may not.
        html.Append("  <input name=\"website\" tabindex=\"-1\" autocomplete=\"off\" style=\"position:absolute;left:-9999px\" aria-hidden=\"true\">\n");
        // The status paragraph is where the script writes the server's message or title, or
        // "Please try again." when a failed response has neither.
        html.Append("  <button type=\"submit\">Send</button>\n  <p data-alnotra-result role=\"status\"></p>\n</form>\n");
        // The timestamp comes from a GET in the widget's own origin, so it
        // works however the host page is built (static site, no forms
        // support, anything); honeypot plus ts form the no-captcha floor.
        html.Append(CultureInfo.InvariantCulture, $$"""
            <script>
            (function () {
              var f = document.querySelector('[data-alnotra-form="{{esc}}"]'), out = f.querySelector('[data-alnotra-result]');
              function say(j, r) { out.textContent = j.message || j.title || (r && r.ok ? '' : 'Please try again.'); }
              function stamp() { fetch(f.action + '/token').then(function (r) { return r.json(); }).then(function (j) { f.elements['_ts'].value = j.token || ''; }).catch(function () {}); }
              stamp();
              f.querySelectorAll('[data-alnotra-mobile]').forEach(function (m) { m.addEventListener('input', function () { var d = m.value.replace(/\D/g, '').slice(0, 10); if (d !== m.value) m.value = d; }); });
              var otp = f.querySelector('[data-alnotra-otp]');
              if (otp) otp.addEventListener('click', async function () {
                var r = await fetch(f.action + '/otp', { method: 'POST', body: new URLSearchParams({ phone: f.elements['phone'].value, phoneDial: f.elements['phoneDial'] ? f.elements['phoneDial'].value : '' }) });
                var j = await r.json().catch(function () { return {}; });
                if (j.challenge) f.elements['otp_challenge'].value = j.challenge;
                say(j, r);
              });
              f.addEventListener('submit', async function (e) {
                e.preventDefault();
                var p = new URLSearchParams(new FormData(f)), q = new URLSearchParams(location.search);
                p.append('page', location.href);
                ['utm_source', 'utm_medium', 'utm_campaign'].forEach(function (k) { if (q.get(k)) p.append(k, q.get(k)); });
                var r = await fetch(f.action, { method: 'POST', body: p });
                var j = await r.json().catch(function () { return {}; });
                say(j, r);
                if (r.ok) { f.reset(); stamp(); }
              });
            })();
            </script>
            """);
        return html.ToString();
    }
    /// <summary>
    /// The hourly limit per phone number is three, published as a constant for other code to read.
    /// </summary>
    public const int MaxPerPhonePerHour = 3;
}
