/*
 * Exposes the catalogue test run to the admin side as thin wrappers over an IOpsGateway. Each
 * instance method forwards a fixed method-name string, a flag and an argument array to the
 * gateway, and returns its typed result unchanged. The read calls (list, members, workspaces) pass
 * false, and RunAsync passes true. Item, Outcome, Target and Member are the records those calls
 * carry. CategoryOf sorts a code into a batch by case-insensitive keyword search, and the first
 * group that matches wins, so "PaymentOtp" lands in sign-in and security rather than billing.
 */
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// Drives the catalogue test run.
public sealed class TemplateTestRun
{
    /// A code from the messaging catalogue.
    public sealed record Item(
        int TemplateId,
        short? ProductId,
        string Code,
        string Channel,
        string Category,
        string? RuleTemplate,
        IReadOnlyList<string> Tokens)
    {
        // SMS and WhatsApp messages need an approved template, so a code without one
        // cannot be test-sent.
        public bool NeedsRule => Channel is "SMS" or "WhatsApp";
        /// <summary>
        /// A code is ready when its channel needs no rule or a rule template is present: Email with
        /// a null RuleTemplate is ready, but SMS with a null one is not. The channel match is exact
        /// and case-sensitive, so "sms" counts as needing no rule.
        /// </summary>
        public bool Ready => !NeedsRule || RuleTemplate is not null;
    }

    /// What happened to one code.
    public sealed record Outcome(
        Item Item,
        long? MessageId,
        string Result,
        string? Warning,
        IReadOnlyList<(string Channel, string Result)> Links);

    /// Where the test message should be delivered.
    public sealed record Target(
        string? Mobile,
        string? Email,
        Guid? WorkspaceId,
        Guid? UserId);

    /// <summary>
    /// One workspace user, as returned by MembersAsync.
    /// </summary>
    public sealed record Member(Guid UserId, string Name);

    /// <summary>
    /// The only state, set once by the constructor and shared by every call.
    /// </summary>
    readonly IOpsGateway _gw;
    public TemplateTestRun(IOpsGateway gw) => _gw = gw;

    public Task<IReadOnlyList<Item>> ListAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<Item>>("TemplateTestRun.ListAsync", false,
               Array.Empty<object>(), ct);

    /// <summary>
    /// The workspace id is the single argument sent to the gateway.
    /// </summary>
    public Task<IReadOnlyList<Member>> MembersAsync(Guid workspaceId,
        CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<Member>>("TemplateTestRun.MembersAsync", false,
               [workspaceId], ct);

    /// <summary>
    /// Sends the delivery target and the chosen template ids to the gateway, and returns its action
    /// result together with the outcomes it reports.
    /// </summary>
    public Task<(ActionResult Action, IReadOnlyList<Outcome> Outcomes)> RunAsync(
        StaffActor actor, Target target, IReadOnlyCollection<int> templateIds,
        CancellationToken ct = default)
        => _gw.CallAsync<(ActionResult, IReadOnlyList<Outcome>)>(
               "TemplateTestRun.RunAsync", true, [target, templateIds], ct);

    /// Workspaces a test message can be sent to.
    public Task<IReadOnlyList<(Guid Id, string Name)>> WorkspacesAsync(
        CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<(Guid, string)>>("TemplateTestRun.WorkspacesAsync",
               false, Array.Empty<object>(), ct);

    // ---- category ----------------------------------------------------------

    static bool Has(string code, params string[] words)
        => words.Any(w => code.Contains(w, StringComparison.OrdinalIgnoreCase));

    /// Groups a code into a reviewable batch.
    public static string CategoryOf(string code) =>
        Has(code, "Otp", "Password", "Mfa", "Security", "Session", "SignedOut",
               "SignIn", "Login", "StepUp", "Recovery", "Device", "AccountActivity",
               "AccountUpdate") ? "Sign-in and security" :
        Has(code, "Invoice", "Payment", "Autopay", "Refund", "Purchase", "Receipt",
               "Wallet", "Credit", "Recharge", "Mandate", "Collection", "Payout",
               "Paid", "Challan", "Quotation", "Due") ? "Billing and payments" :
        Has(code, "Case", "Grievance", "Enquiry", "Lead", "Assist", "Feedback",
               "Ticket") ? "Cases and support" :
        Has(code, "Trial", "Plan", "Workspace", "Subscription", "Suspend", "ReadOnly",
               "Closure", "Close", "Welcome", "Onboard", "Signup", "DataPackage",
               "Export", "Renewal") ? "Plans and workspace" :
        Has(code, "Invitation", "Invite", "Staff", "Member", "Role", "Owner",
               "Practice", "Accountant", "Payer") ? "Team and access" :
        Has(code, "Order", "Booking", "Reservation", "Checkin", "Check_in", "Dispatch",
               "Delivery", "Table", "Guest") ? "Orders and bookings" :
        Has(code, "Uptime", "Maintenance", "Alert", "Incident", "Report", "Digest",
               "Stock", "Summary") ? "Alerts and reports" : "Other";

    // ---- channels ----------------------------------------------------------

    public static readonly IReadOnlyList<string> AllChannels =
        ["WhatsApp", "SMS", "Email", "Push", "InApp"];
}
