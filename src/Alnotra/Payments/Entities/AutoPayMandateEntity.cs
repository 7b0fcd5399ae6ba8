using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Payments.Entities;

/// <summary>
/// A one-time AutoPay / e-mandate authorisation — a <see cref="MandateRegistration"/>.
/// The tenant pledges a maximum amount for a validity window; the
/// customer authorises once at their bank; thereafter the tenant can pull
/// any number of charges against that mandate without further consent.
/// </summary>
/// <remarks>
/// <para>
/// On completion a stored payment method is minted for the mandate
/// (<see cref="PaymentMethodId"/>), so every recurring pull goes through the
/// same vault as any other stored method.
/// </para>
/// <para>
/// Mind what a mandate is <i>not</i>: it is not a promise that the money
/// moves. The customer can decline at the bank, the authorisation can fail,
/// the validity window can lapse. Until a pull settles, the money has not moved.
/// </para>
/// </remarks>
public class MandateRegistration
{
    public Guid Id { get; set; }
    public Guid TenantId { get; set; }
    /// <summary>The account that owns the provider grant the mandate charges under.</summary>
    public Guid GatewayAccountId { get; set; }
    /// <summary>Provider family.</summary>
    public string Provider { get; set; } = null!;
    /// <summary>Tenant's own reference for this mandate (opaque to the gateway).</summary>
    public string Reference { get; set; } = null!;

    /// <summary>UPI autopay or e-mandate — <see cref="MandateMethods"/>.</summary>
    public string Method { get; set; } = MandateMethods.Any;
    /// <summary>The ceiling the customer authorises; each pull must be ≤ this.</summary>
    public decimal MaxAmount { get; set; }
    /// <summary>End of the validity window the customer sees; null = open-ended.</summary>
    public DateTime? ValidUntil { get; set; }

    /// <summary>The gateway's own mandate id. Set once authorised.</summary>
    public string? ProviderRegistrationId { get; set; }
    /// <summary>The gateway order the customer pays to authorise, kept so a late webhook can be matched back.</summary>
    public string? ProviderOrderId { get; set; }
    /// <summary>The tenant's own end-customer id, carried through to the vault method.</summary>
    public string? ProviderCustomerId { get; set; }

    /// <summary><see cref="MandateRegistrationStatuses"/>.</summary>
    public string Status { get; set; } = MandateRegistrationStatuses.Pending;

    /// <summary>
    /// The open authorise URL — the customer approves the mandate on it at
    /// their bank. Absent when the customer has to fill a card form:
    /// <see cref="FormAction"/> carries that shape instead.
    /// </summary>
    public string? RedirectUrl { get; set; }

    /// <summary>
    /// Present only when the authorisation is a card form: the form's POST
    /// action. Absent means a plain redirect.
    /// </summary>
    public string? FormAction { get; set; }

    /// <summary>
    /// The form's own fields as JSON, enciphered at rest.
    /// </summary>
    public string? FormFieldsEncrypted { get; set; }

    /// <summary>
    /// Caller-supplied <c>return_url</c>, bound at registration and handed back
    /// just as for charges.
    /// </summary>
    public string? ReturnUrl { get; set; }

    /// <summary>Payment method minted on completion.</summary>
    public Guid? PaymentMethodId { get; set; }
    public string? FailureReason { get; set; }

    /// <summary>
    /// Not nullable, unlike ValidUntil, so every row carries a value, which is default(DateTime) if
    /// nothing set it.
    /// </summary>
    public DateTime ExpiresAtUtc { get; set; }
    public DateTime CreatedAtUtc { get; set; }
    public DateTime? CompletedAtUtc { get; set; }
    public DateTime? LastCheckedAtUtc { get; set; }

    /// <summary>
    /// Set the new authorisation as this tenant/customer's default method.
    /// </summary>
    public bool MakeDefault { get; set; } = true;
    /// <summary>
    /// Starts as an empty array, never null, on a new instance.
    /// </summary>
    public byte[] RowVersion { get; set; } = [];
}

/// <summary><see cref="MandateRegistration"/> life cycle:
/// <c>Pending</c> → <c>Authorised</c> | <c>Failed</c> | <c>Expired</c> | <c>Cancelled</c>.</summary>
public static class MandateRegistrationStatuses
{
    /// <summary>
    /// nameof stores the identifier itself, so renaming a constant changes the persisted value and
    /// strands rows written under the old name.
    /// </summary>
    public const string Pending = nameof(Pending);
    public const string Authorised = nameof(Authorised);
    public const string Failed = nameof(Failed);
    public const string Expired = nameof(Expired);
    public const string Cancelled = nameof(Cancelled);

    /// <summary>
    /// Holds the exact casing the constants write, so a stored Status can be checked against it.
    /// </summary>
    public static readonly IReadOnlyList<string> All =
    [
        Pending, Authorised, Failed, Expired, Cancelled,
    ];

    /// <summary>
    /// Only Pending counts as open, and case is ignored, so a stored "pending" still counts.
    /// Authorised, every closed state, null and unknown values all return false.
    /// </summary>
    public static bool IsOpen(string status) =>
        string.Equals(status, Pending, StringComparison.OrdinalIgnoreCase);
}

/// <summary>
/// Which rail the customer may authorise the mandate through.
/// </summary>
public static class MandateMethods
{
    /// <summary>
    /// Values are lowercase, and Normalize returns this casing whatever the caller sent, e.g. " UPI
    /// " becomes "upi".
    /// </summary>
    public const string Any = "any";
    public const string Upi = "upi";
    public const string EMandate = "emandate";
    public const string Card = "card";

    /// <summary>
    /// Normalize takes the first match from this list and falls back to Any. Null, blank or unknown
    /// input therefore yields "any", which Describe labels plain "autopay".
    /// </summary>
    public static readonly IReadOnlyList<string> All = [Any, Upi, EMandate, Card];

    /// <summary>Normalise a caller value into <see cref="All"/>, defaulting to <see cref="Any"/>.</summary>
    public static string Normalize(string? value) =>
        All.FirstOrDefault(v => string.Equals(v, value?.Trim(), StringComparison.OrdinalIgnoreCase))
        ?? Any;

    /// <summary>Human label for the method.</summary>
    public static string Describe(string method) => Normalize(method) switch
    {
        Upi => "UPI AutoPay",
        EMandate => "e-mandate (bank account)",
        Card => "card autopay",
        _ => "autopay",
    };
}
