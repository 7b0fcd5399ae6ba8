using Alnotra.Payments.Contracts;

namespace Alnotra.Payments.Services;

/// <summary>
/// Starts setting up a payment mandate: the limit and validity asked for, where to
/// return to, the customer's contact details and whether the method becomes the default.
/// </summary>
public sealed record StartMandateSetupRequest
{
    public decimal MaxAmount { get; init; }
    public DateOnly? ValidUntil { get; init; }
    public string? ReturnUrl { get; init; }

    public string? CustomerName { get; init; }
    public string? CustomerPhone { get; init; }
    public string? CustomerEmail { get; init; }

    /// <summary>
    /// Defaults to true, so a request that omits it makes the new method the default.
    /// </summary>
    public bool MakeDefault { get; init; } = true;
    public string? Method { get; init; }
    public string? Description { get; init; }
}

/// <summary>The result of starting a mandate setup.</summary>
public sealed record MandateSetupOutcome(
    PaymentMethodView Method,
    string RedirectUrl,
    string Provider,
    Guid? RegistrationId = null,
    bool HasForm = false);
