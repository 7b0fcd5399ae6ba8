namespace Alnotra.Payments.Abstractions;

/// <summary>
/// One linked account's activation status, as read from the record the gateway holds at the
/// time of the call.
/// </summary>
public sealed record GatewayLinkedAccountResult
{
    /// <summary>
    /// True only when this connector has implemented the capability at all. A connector that has not
    /// returns <c>Supported = false</c> without attempting any network call.
    /// </summary>
    public bool Supported { get; init; }

    /// <summary>True only when the gateway found the linked account.</summary>
    public bool Found { get; init; }

    /// <summary>
    /// Meaningful only when Found is true. It defaults to false, so an unsupported or missing
    /// account also reads as not activated.
    /// </summary>
    public bool Activated { get; init; }

    /// <summary>
    /// The gateway's own status string for this account, when the gateway reports one. The
    /// contracts deliberately do not interpret gateway-specific status values.
    /// </summary>
    public string? ProviderStatus { get; init; }

    /// <summary>
    /// The account's legal name as the gateway reports it. Null when it reports none.
    /// </summary>
    public string? LegalName { get; init; }

    /// <summary>Set when the gateway rejected the call (bad configuration, a non-integration
    /// environment) rather than answering about the account.</summary>
    public string? ErrorDetail { get; init; }
}
