using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Alnotra.Messaging.Communication;
using Alnotra.Messaging.Contracts;
using Alnotra.Ops.Contracts;
using Alnotra.Payments.Contracts;
using Alnotra.Payments.Services;
using Alnotra.Console.Security;

namespace Alnotra.Console.Services;

/// <summary>The console's seam onto the messaging module. Each operation is a
/// named call through the console's <see cref="IOpsGateway"/>, scoped to a
/// workspace by its tenant id where it has one.</summary>
public sealed class ConsoleMessaging
{
    /// <summary>
    /// User-facing wording for when message settings can't be read because the console's encryption
    /// key is not configured. It is a full sentence meant to be shown as it stands.
    /// </summary>
    public const string NeedsKey = "Message settings are not available right now (the console's encryption key is not configured). Please contact Alnotra support.";

    /// <summary>Rows per page of the outbox.</summary>
    public const int PageSize = 50;

    private readonly IOpsGateway _gw;
    /// <summary>
    /// Every operation goes through this one gateway under the name
    /// "ConsoleMessaging.&lt;method&gt;", built with nameof. Renaming a method therefore changes
    /// the name the gateway receives. Arguments travel as a positional object array, so reordering
    /// them changes what the receiving side reads.
    /// </summary>
    public ConsoleMessaging(IOpsGateway gw) => _gw = gw;

    // ---- the tenant network (the tenants list) -------------------------------

    /// <summary>The workspaces the console can address.</summary>
    public Task<IReadOnlyList<MessagingWorkspace>> WorkspacesAsync(ConsoleActor actor, CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<MessagingWorkspace>>(
            $"{nameof(ConsoleMessaging)}.{nameof(WorkspacesAsync)}", false, Array.Empty<object>(), ct);


    /// <summary>The recharge offer for one workspace.</summary>
    public Task<RechargeOffer> OfferAsync(Guid tenantId, CancellationToken ct) =>
        _gw.CallAsync<RechargeOffer>(
            $"{nameof(ConsoleMessaging)}.{nameof(OfferAsync)}", false, new object[] { tenantId }, ct);

    /// <summary>
    /// Only the exact lower-case strings "owner", "admin" and "finance" may view. Any other value
    /// returns false, including "Owner" or null.
    /// </summary>
    public static bool CanView(string role)
    {
        return role is "owner" or "admin" or "finance";
    }
    public static bool CanChange(string role) =>
        ConsolePolicies.CanManage(role);

    /// <summary>Whether the console edits template wording for this channel
    /// (email, push and in-app).</summary>
    public static bool IsEditableChannel(string channel) =>
        string.Equals(channel, "Email", StringComparison.OrdinalIgnoreCase)
        || string.Equals(channel, "Push", StringComparison.OrdinalIgnoreCase)
        || string.Equals(channel, "InApp", StringComparison.OrdinalIgnoreCase);

    // ---- the network page: connections · switches · templates ----------------

    /// <summary>The workspace's message settings, or an error.</summary>
    public Task<(ConsoleMessageSettings Settings, string Error)> SettingsAsync(
        ConsoleActor actor, Guid tenantId, CancellationToken ct) =>
        _gw.CallAsync<(ConsoleMessageSettings, string)>(
            $"{nameof(ConsoleMessaging)}.{nameof(SettingsAsync)}", true, new object[] { tenantId }, ct);

    /// <summary>The workspace and its template rows, or an error.</summary>
    public Task<(MessagingWorkspace Workspace, IReadOnlyList<ConsoleTemplateRow> Templates, string Error)>
        TemplatesAsync(ConsoleActor actor, Guid tenantId, CancellationToken ct) =>
        _gw.CallAsync<(MessagingWorkspace, IReadOnlyList<ConsoleTemplateRow>, string)>(
            $"{nameof(ConsoleMessaging)}.{nameof(TemplatesAsync)}", false, new object[] { tenantId }, ct);

    /// <summary>The preview of one template wording, rendered without sending
    /// a message.</summary>
    public Task<NotificationTemplatePreviewDto> PreviewTemplateAsync(ConsoleActor actor, Guid tenantId,
        string channel, string subject, string body, CancellationToken ct) =>
        _gw.CallAsync<NotificationTemplatePreviewDto>(
            $"{nameof(ConsoleMessaging)}.{nameof(PreviewTemplateAsync)}", false, new object[] { tenantId, channel, subject, body }, ct);

    /// <summary>One workspace's outbox, sliced by the filter.</summary>
    public Task<ConsoleMessageLog> LogAsync(ConsoleActor actor, Guid tenantId,
        ConsoleMessageFilter filter, CancellationToken ct) =>
        _gw.CallAsync<ConsoleMessageLog>(
            $"{nameof(ConsoleMessaging)}.{nameof(LogAsync)}", true, new object[] { tenantId, filter }, ct);

    /// <summary>The health of the workspace's notification queue.</summary>
    public Task<NotificationQueueHealthDto> HealthAsync(ConsoleActor actor, Guid tenantId, CancellationToken ct) =>
        _gw.CallAsync<NotificationQueueHealthDto>(
            $"{nameof(ConsoleMessaging)}.{nameof(HealthAsync)}", false, new object[] { tenantId }, ct);

    /// <summary>A delivery and spend report for one workspace between two
    /// dates, or an error.</summary>
    public Task<(ConsoleMessageReports Report, string Error)> ReportsAsync(
        ConsoleActor actor, Guid tenantId, string fromText, string toText, CancellationToken ct) =>
        _gw.CallAsync<(ConsoleMessageReports, string)>(
            $"{nameof(ConsoleMessaging)}.{nameof(ReportsAsync)}", false, new object[] { tenantId, fromText, toText }, ct);

    /// <summary>The report as one sectioned CSV file — the delivery and spend
    /// summaries and every breakdown.</summary>
    public static byte[] ReportsCsv(ConsoleMessageReports r)
    {
        // Amounts always get two decimals, a "." point and no thousands separator, whatever the
        // server culture is. For example, 1234.567 becomes "1234.57". A culture that writes
        // "1234,57" would split the amount across two CSV columns.
        string N(decimal d) => d.ToString("0.00", CultureInfo.InvariantCulture);
        var b = new System.Text.StringBuilder();
        // The file opens with a short key,value header, then a blank line. Each later section
        // starts with a blank line, a title line and a column line. Dates are written as
        // yyyy-MM-dd, and line breaks are a bare "\n".
        b.Append(CultureInfo.InvariantCulture, $"Workspace,{Csv(r.Workspace.Name)}\nFrom,{r.From:yyyy-MM-dd}\nTo,{r.To:yyyy-MM-dd}\n\n");

        // Each column line must list the same fields, in the same order, as the rows appended
        // below it. Change both together.
        b.Append("Delivery by channel\nChannel,Messages,Sent,Delivered,Failed,In flight,Success %\n");
        foreach (var c in r.Delivery.ByChannel)
            b.Append(CultureInfo.InvariantCulture, $"{Csv(c.Channel)},{c.Total},{c.Sent},{c.Delivered},{c.Unsuccessful},{c.InFlight},{N(c.SuccessRatePercentage)}\n");

        // This section has no Delivered or Success % columns, unlike the by-channel and by-day
        // sections.
        b.Append("\nDelivery by message\nMessage,Channel,Messages,Sent,Failed,In flight\n");
        foreach (var e in r.Delivery.ByEvent)
            b.Append(CultureInfo.InvariantCulture, $"{Csv(e.EventCode)},{Csv(e.Channel)},{e.Total},{e.Sent},{e.Unsuccessful},{e.InFlight}\n");

        // Each row here is one day for one message and channel. A day can therefore span several
        // rows.
        b.Append("\nDelivery by day\nDay,Message,Channel,Messages,Sent,Delivered,Failed,In flight,Success %\n");
        foreach (var d in r.Delivery.ByDay)
            b.Append(CultureInfo.InvariantCulture, $"{d.Day:yyyy-MM-dd},{Csv(d.EventCode)},{Csv(d.Channel)},{d.Total},{d.Sent},{d.Delivered},{d.Unsuccessful},{d.InFlight},{N(d.SuccessRatePercentage)}\n");

        // The spend summary is written as label,value rows rather than as a table. The two message
        // counts are written without the two-decimal amount format.
        b.Append(CultureInfo.InvariantCulture, $"\nSpend\nOpening balance,{N(r.Spend.OpeningBalance)}\nTopped up,{N(r.Spend.ToppedUp)}\nCharged,{N(r.Spend.Charged)}\nRefunded,{N(r.Spend.Refunded)}\nClosing balance,{N(r.Spend.ClosingBalance)}\nCharged messages,{r.Spend.ChargedMessages}\nUnpriced messages,{r.Spend.UnpricedMessages}\n");

        b.Append("\nSpend by channel\nChannel,Category,Messages,Units,Amount\n");
        foreach (var c in r.Spend.ByChannel)
            b.Append(CultureInfo.InvariantCulture, $"{Csv(c.Channel)},{Csv(c.CategoryCode)},{c.Messages},{c.Units},{N(c.Amount)}\n");

        b.Append("\nSpend by day\nDay,Channel,Messages,Units,Amount\n");
        foreach (var d in r.Spend.ByDay)
            b.Append(CultureInfo.InvariantCulture, $"{d.Day:yyyy-MM-dd},{Csv(d.Channel)},{d.Messages},{d.Units},{N(d.Amount)}\n");

        // Encoding.UTF8.GetBytes writes no byte-order mark, so the file starts directly with
        // "Workspace".
        return System.Text.Encoding.UTF8.GetBytes(b.ToString());
    }

    /// <summary>
    /// Every text field passes through here, and null becomes an empty field. Numbers and dates are
    /// written unquoted because their formats contain no commas.
    /// </summary>
    internal static string Csv(string? v) => ConsoleActivity.Csv(v ?? "");

    // ---- wallet credit --------------------------------------------------------

    public static bool CanChangeWallet(string role) =>
        ConsoleBilling.CanChange(role);

    /// <summary>
    /// The amount is passed on as the raw text that was entered and is not parsed here.
    /// </summary>
    public Task<ActionResult> RequestCreditAsync(ConsoleActor actor, Guid tenantId,
        string amountText, string note, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(RequestCreditAsync)}", true,
            new object[] { tenantId, amountText, note }, ct);

    /// <summary>Save a template's subject, body, active flag and category.</summary>
    public Task<ActionResult> SaveTemplateAsync(ConsoleActor actor, Guid tenantId,
        int templateId, string subject, string body, bool isActive, string category,
        CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(SaveTemplateAsync)}", true,
            new object[] { tenantId, templateId, subject, body, isActive, category }, ct);

    /// <summary>Make the workspace its own copy of a default template; the
    /// result carries the new template's id when there is one.</summary>
    public Task<(ActionResult Result, int? TemplateId)> CustomiseTemplateAsync(ConsoleActor actor, Guid tenantId,
        int defaultTemplateId, CancellationToken ct) =>
        _gw.CallAsync<(ActionResult, int?)>(
            $"{nameof(ConsoleMessaging)}.{nameof(CustomiseTemplateAsync)}", false,
            new object[] { tenantId, defaultTemplateId }, ct);

    /// <summary>Turn a customised template back to the operational default.</summary>
    public Task<ActionResult> RevertTemplateAsync(ConsoleActor actor, Guid tenantId,
        int templateId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(RevertTemplateAsync)}", true,
            new object[] { tenantId, templateId }, ct);

    /// <summary>Save which communications go out — the ticked ones on, the
    /// rest off.</summary>
    public Task<ActionResult> SaveSwitchesAsync(ConsoleActor actor, Guid tenantId,
        IFormCollection f, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(SaveSwitchesAsync)}", true, new object[] { tenantId, f }, ct);

    public Task<ActionResult> SaveEventsAsync(ConsoleActor actor, Guid tenantId,
        IReadOnlyList<string> pairs, IReadOnlyCollection<string> on, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(SaveEventsAsync)}", true, new object[] { tenantId, pairs, on }, ct);

    /// <summary>The remaining-balance threshold that triggers a low-balance alert.</summary>
    public Task<ActionResult> SetLowBalanceAsync(ConsoleActor actor, Guid tenantId,
        string amountText, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(SetLowBalanceAsync)}", true,
            new object[] { tenantId, amountText }, ct);

    /// <summary>Choose whether to send from the client's own provider account
    /// or the platform's.</summary>
    public Task<ActionResult> SetSenderAsync(ConsoleActor actor, Guid tenantId,
        bool useOwn, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(SetSenderAsync)}", true, new object[] { tenantId, useOwn }, ct);

    /// <summary>Save the workspace's communication gateway: its display name,
    /// base URL and API key, the WhatsApp number and the SMS sender and entity
    /// ids.</summary>
    public Task<ActionResult> SaveGatewayAsync(ConsoleActor actor, Guid tenantId,
        string displayName, string baseUrl, string apiKey, string wabaNumber,
        string smsSenderId, string smsEntityId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(SaveGatewayAsync)}", true,
            new object[] { tenantId, displayName, baseUrl, apiKey, wabaNumber, smsSenderId, smsEntityId }, ct);

    /// <summary>Set the language the client's messages go out in.</summary>
    public Task<ActionResult> SetLanguageAsync(ConsoleActor actor, Guid tenantId,
        string languageCode, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(SetLanguageAsync)}", true,
            new object[] { tenantId, languageCode }, ct);

    /// <summary>Every language messages can go out in, as <c>(code, name)</c>
    /// pairs.</summary>
    public Task<IReadOnlyList<(string Code, string Name)>> LanguagesAsync(CancellationToken ct) =>
        _gw.CallAsync<IReadOnlyList<(string, string)>>(
            $"{nameof(ConsoleMessaging)}.{nameof(LanguagesAsync)}", false, Array.Empty<object>(), ct);

    /// <summary>Put a message from the workspace's outbox back in the queue so
    /// it is tried again.</summary>
    public Task<ActionResult> RequeueAsync(ConsoleActor actor, Guid tenantId,
        long messageId, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(RequeueAsync)}", false, new object[] { tenantId, messageId }, ct);

    /// <summary>Try a template wording on the given channel.</summary>
    public Task<ActionResult> TestTemplateAsync(ConsoleActor actor, Guid tenantId,
        string channel, string subject, string body, CancellationToken ct) =>
        _gw.CallAsync<ActionResult>(
            $"{nameof(ConsoleMessaging)}.{nameof(TestTemplateAsync)}", true,
            new object[] { tenantId, channel, subject, body }, ct);
}






/// <summary>
/// AutopayMethods and Registrations may be null. OpenRegistrations treats null as empty and keeps
/// only rows whose Status is exactly "Pending", matched case-sensitively. ActiveMandate prefers a
/// chargeable default method, then any chargeable one, and is null when none is chargeable. It
/// needs Methods to be non-null, because FirstOrDefault throws on a null source. Both properties
/// are recomputed on every read, and OpenRegistrations returns a new list each time.
/// </summary>
public sealed record WorkspaceAutopay(
    Guid TenantId,
    string Name,
    /// <summary>The name of the product the workspace's plan is on.</summary>
    string ProductName,
    IReadOnlyList<PaymentMethodView> Methods,
    /// <summary>Whether autopay is switched on.</summary>
    bool AutopayEnabled,
    /// <summary>The highest bill autopay may charge without a second approval; null until operations sets one.</summary>
    decimal? RequiredCeiling,
    /// <summary>Whether the verified method needs approving again.</summary>
    bool NeedsReauthorise,
    /// <summary>Why approval is required, in operator language.</summary>
    string ReauthoriseReason,
    /// <summary>Whether online capture may run for this workspace.</summary>
    bool CanSetUpOnline,
    /// <summary>Provider display name for next-renewal copy (Razorpay, etc.).</summary>
    string Provider,
    /// <summary>The most recent unattended charge for this client. Null when there has been none.</summary>
    Alnotra.Core.Data.Entities.AutopayAttempt LastAttempt,
    /// <summary>The renewal methods the client offered, in the order the renewal attempts them.</summary>
    IReadOnlyList<string> AutopayMethods = null,
    /// <summary>Every capture from this client's provider account — completed, pending and
    /// failed.</summary>
    IReadOnlyList<MandateRegistrationView> Registrations = null)
{
    /// <summary>Captures the client is still in the middle of.</summary>
    public IReadOnlyList<MandateRegistrationView> OpenRegistrations =>
        (Registrations ?? []).Where(r => r.Status == "Pending").ToList();

    /// <summary>The chargeable mandate renewal will charge against — the
    /// default one when it is chargeable, otherwise the first chargeable one.</summary>
    public PaymentMethodView ActiveMandate =>
        Methods.FirstOrDefault(m => m.IsChargeableMandate && m.IsDefault)
        ?? Methods.FirstOrDefault(m => m.IsChargeableMandate);
}
