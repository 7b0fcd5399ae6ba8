using System.Text.Json;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>
/// A closing or base plan's commercial policy, taken as a whole, with its own JSON shape.
/// </summary>
public sealed record CommercialPolicyInput(
    int? NoPlanFallbackPlanId,
    UnitsOverQuantityAction UnitsOverQuantity,
    DowngradeOverLimitAction DowngradeWhenOverLimit,
    /// <summary>Cancelling from a paid plan is reviewed before it lands, rather than applied immediately.</summary>
    bool CancellationNeedsReview,
    /// <summary>What to put in front of a subscriber who is about to start a cancellation.</summary>
    RetentionOffer Offer);

/// <summary>
/// The retention offer shown before a cancellation starts.
/// </summary>
public sealed record RetentionOffer(
    /// <summary>
    /// <see cref="Coupon"/>, <see cref="Downgrade"/>, or <see cref="Discount"/>. An unrecognised kind shows only its
    /// message.
    /// </summary>
    string Kind,
    string? CouponCode = null,
    /// <summary>Shown to the subscriber in the offer text.</summary>
    decimal? PercentOff = null,
    int? Cycles = null,
    string? PlanCode = null,
    string? Message = null)
{
    /// <summary>Offers a coupon code.</summary>
    public const string Coupon = "coupon";

    /// <summary>Offers a cheaper plan instead of a discount.</summary>
    public const string Downgrade = "downgrade";

    /// <summary>
    /// A percentage off for a number of cycles.
    /// </summary>
    public const string Discount = "discount";

    /// <summary>
    /// Web defaults match property names case-insensitively, so "percentOff" binds to PercentOff,
    /// and they accept numbers written as strings, such as "15".
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>The text shown for this offer; a set <see cref="Message"/> takes precedence.</summary>
    public string Describe(string? planName = null) => Kind switch
    {
        Coupon => Message ?? $"Stay with us and use the code {CouponCode} on your next invoice.",
        Discount => Message ?? $"Stay with us and get {PercentOff?.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)}% off your next {Cycles} billing period{(Cycles == 1 ? "" : "s")}.",
        Downgrade => Message ?? $"Move to the smaller {planName ?? PlanCode} plan from your next renewal instead of leaving.",
        _ => Message ?? ""
    };

    /// <summary>
    /// Reads an offer from JSON. Empty or unreadable counts as "no offer" rather than an error.
    /// </summary>
    public static RetentionOffer? Parse(string? json)
    {
        // A null string would make the serializer throw ArgumentNullException, which the catch
        // below does not handle, so null and blank input are turned away here.
        if (string.IsNullOrWhiteSpace(json)) return null;
        // The literal "null" also yields null. Only malformed JSON is absorbed; any other
        // exception propagates. A missing "kind" leaves Kind null, which Describe treats as
        // unrecognised.
        try { return JsonSerializer.Deserialize<RetentionOffer>(json, Json); }
        catch (JsonException) { return null; }
    }
}
