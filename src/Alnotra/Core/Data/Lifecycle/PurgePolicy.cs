using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// Operator settings that decide what happens to a table's rows once they fall
/// inside the purge scope — the Preferences → Data lifecycle cards.
/// </summary>
/// Three shapes, chosen per table from what the rows are worth afterwards:
/// <list type="bullet">
///   <item><b>anonymise</b> — overwrite the personal fields, keep the aggregate
///   (abuse signal, latency, cost).</item>
///   <item><b>redact</b> — keep the chain and the actor, clear the narrative the
///   operator typed (they write it as if everyone will read it).</item>
///   <item><b>delete</b> — outright removal, for rows nobody reads again.</item>
/// </list>
/// <c>retain</c> switches the table off entirely.
///
/// Values are plain words rather than an enum so the Ops value ships as text
/// and an operator can put a name the application has not yet grown into it —
/// the same shape the login lockout uses for its dial.
public static class PurgePolicy
{
    /// <summary>
    /// Allowed and Disposition both match these words exactly and case-sensitively. They are the
    /// stored values, so renaming one leaves existing settings unmatched.
    /// </summary>
    public const string Delete = "delete";
    public const string Anonymise = "anonymise";
    public const string Retain = "retain";
    public const string Redact = "redact";

    /// <summary>
    /// The words a table will act on. An Ops value outside this list is ignored
    /// rather than applied — "redact" for a table that cannot, for instance, has
    /// no meaning and must not quietly fall back to something destructive.
    /// </summary>
    public static IReadOnlyList<string> Allowed(string key) => key switch
    {
        "purge.log.usage_records" => [Delete, Retain],
        "purge.log.webhook_deliveries" => [Anonymise, Delete, Retain],
        "purge.log.audit_events" => [Redact, Retain],
        "purge.messaging.notification_logs" => [Anonymise],
        "purge.messaging.inbound_messages" => [Delete, Anonymise],
        "purge.payments.personal_fields" => [Anonymise],
        _ => [],
    };


    /// <summary>
    /// Redact maps to Anonymise here, so a caller that must tell the two apart has to check the
    /// word itself. Any other word lands on Retain, whether misspelt, differently cased ("Delete")
    /// or empty. This does not consult Allowed, so check that list first.
    /// </summary>
    public static DataDisposition Disposition(string word) => word switch
    {
        Delete => DataDisposition.Delete,
        Anonymise or Redact => DataDisposition.Anonymise,
        _ => DataDisposition.Retain,
    };


}
