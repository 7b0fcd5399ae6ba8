namespace Alnotra.Payments.Abstractions;
/// <summary>
/// What an integration needs in order to register a new SEPA direct-debit mandate. The per-request
/// credentials ride along (tenant-supplied secret) so the abstraction stays stateless.
/// </summary>
public sealed record MandateSetupRequest
{
    /// <summary>
    /// Setting this is required, but an empty Guid still satisfies the requirement.
    /// </summary>
    public required Guid TenantId { get; init; }
    /// <summary>Alnotra's own id for this registration; the adapter reflects it back on the return and echoes it to callbacks.</summary>
    public required Guid RegistrationId { get; init; }
    /// <summary>Merchant's own reference for the mandate.</summary>
    public required string Reference { get; init; }
    /// <summary>The cap on the amount Alnotra may charge under the mandate.</summary>
    public required decimal MaxAmount { get; init; }
    /// <summary>Optional last date on which a payment may be made under the mandate.</summary>
    public DateOnly? ValidUntil { get; init; }
    /// <summary>Per-request secret in transit; empty after redaction.</summary>
    public required GatewayCredentials Credentials { get; init; }
    /// <summary>Where the customer is returned to after registering; null falls back to the provider default.</summary>
    public string? ReturnUrl { get; init; }
    public string? CustomerName { get; init; }
    public string? CustomerPhone { get; init; }
    public string? CustomerEmail { get; init; }
    /// <summary>The bank-engagement method code; required on a live Ogone SEPA registration, unused on the hosted page.</summary>
    public string? Method { get; init; }
    /// <summary>A free-text description (required for a newly registered direct debit).</summary>
    public string? Description { get; init; }
    /// <summary>
    /// Nothing here checks DateTime.Kind; the value is taken as UTC only because the name says so.
    /// It is a timestamp, unlike the date-only ValidUntil.
    /// </summary>
    public DateTime? ExpiresAtUtc { get; init; }
}
/// <summary>
/// The outcome of registering a mandate URL-registration path whose redirect the call obtains itself
/// (the hosted page, and a direct debit). One flat type across paths, as payments use one result: the
/// fields a given path cannot produce stay null. A successful registration may already yield a token
/// (a hosted-page <c>MANDATE</c> that lets the customer sign on the spot); either way the mandate is
/// not in force until the customer returns and the status is confirmed.
/// </summary>
public sealed record MandateSetupResult
{
    /// <summary>
    /// Every other field is nullable on every path, so readers check each one for null rather than
    /// inferring its presence from Succeeded.
    /// </summary>
    public required bool Succeeded { get; init; }
    public string? ErrorDetail { get; init; }
    /// <summary>The mandate reference minted for the registration - correlates the customer's return and any callback.</summary>
    public string? ProviderMandateId { get; init; }
    /// <summary>The token bound to the mandate when the registration already authorised it; null while pending.</summary>
    public string? PaymentToken { get; init; }
    /// <summary>The masked account as the provider shows it (e.g. <c>474701******1111</c>).</summary>
    public string? MaskedDisplay { get; init; }
    /// <summary>The registration already authorised; otherwise it is awaiting the customer on the return.</summary>
    public bool Authorised { get; init; }
    public string? RedirectUrl { get; init; }
    public string? ProviderRegistrationId { get; init; }
    public string? ProviderOrderId { get; init; }
    public string? ProviderCustomerId { get; init; }
    /// <summary>
    /// FormAction and FormFields describe a hosted form post, while RedirectUrl describes a plain
    /// redirect; a path that produces neither leaves all three null.
    /// </summary>
    public string? FormAction { get; init; }
    /// <summary>
    /// Record equality compares this dictionary by reference, so two results with identical fields
    /// in separate dictionaries are not equal.
    /// </summary>
    public IReadOnlyDictionary<string, string>? FormFields { get; init; }
}
/// <summary>
/// What an integration needs in order to confirm a mandate registration. Identity is what the provider
/// reflected on the return: the mandate reference alone when the hosted page returns it, or the
/// registration alias plus order id on a cursor return. <see cref="RawReturn"/> is the untouched query
/// string, which some providers' shared-secret check works over and which a fallback query reuses
/// verbatim.
/// </summary>
public sealed record MandateRegistrationQuery
{
    public string? Reference { get; init; }
    public string? ProviderRegistrationId { get; init; }
    public string? ProviderOrderId { get; init; }
    public string? ProviderCustomerId { get; init; }
    public string? Method { get; init; }
    /// <summary>
    /// Unlike the setup request, credentials are optional here, so a query can be built from the
    /// customer's return before any secret is attached.
    /// </summary>
    public GatewayCredentials? Credentials { get; init; }
    public string? RawReturn { get; init; }
}
/// <summary>
/// The reported state of a mandate registration and whether it is confirmed. Interpretation of the
/// provider's raw status is the adapter's job. Detail is free text that rides only in internal error
/// text, never in a caller-facing message.
/// </summary>
public sealed record MandateRegistrationStatus
{
    /// <summary>
    /// Outcome is a plain string, so these constants are the only values readers can match on, and
    /// the match is exact and case-sensitive.
    /// </summary>
    public const string Authorised = "Authorised";
    public const string Pending = "Pending";
    public const string Failed = "Failed";
    public const string Unresolved = "Unresolved";
    /// <summary>One of <see cref="Authorised"/>, <see cref="Pending"/>, <see cref="Failed"/>, <see cref="Unresolved"/>.</summary>
    public required string Outcome { get; init; }
    public string? Detail { get; init; }
    /// <summary>The provider's mandate reference - the identity a fallback query falls back on and a direct-debit payment references.</summary>
    public string? ProviderMandateId { get; init; }
    /// <summary>The usable token the confirmation reveals; null while pending, and on a direct debit which charges by mandate reference instead.</summary>
    public string? PaymentToken { get; init; }
    /// <summary>The masked account as the provider shows it (e.g. <c>474701******1111</c>), surfaced to the integrating app.</summary>
    public string? MaskedDisplay { get; init; }
    /// <summary>That this outcome is final. The hosted-page outcomes confirm a single STATUS cell; a provider is not always sure.</summary>
    public bool Confirmed { get; init; }
    public string? ProviderCustomerId { get; init; }
}
