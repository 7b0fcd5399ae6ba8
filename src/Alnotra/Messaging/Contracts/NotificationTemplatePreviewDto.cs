namespace Alnotra.Messaging.Contracts;

/// <summary>Request body for the template-preview endpoint.</summary>
public class PreviewNotificationTemplateRequest
{
    /// <summary>SMS, WhatsApp, Email or Push.</summary>
    public string? Channel { get; set; }
    /// <summary>
    /// Both fields are nullable, so the endpoint has to handle a request that omits the subject,
    /// the body, or both.
    /// </summary>
    public string? Subject { get; set; }
    public string? BodyTemplate { get; set; }
}

/// <summary>
/// What a tenant admin sees before saving — the body rendered with the shared
/// <c>{{Token}}</c> engine against sample data.
/// </summary>
public class NotificationTemplatePreviewDto
{
    public string? Subject { get; set; }
    /// <summary>
    /// Starts empty rather than null, so reading its length on an unset body gives 0 instead of
    /// throwing.
    /// </summary>
    public string Body { get; set; } = string.Empty;

    /// <summary>
    /// Every <c>{{Token}}</c> the template uses and the sample value each one passed.
    /// An empty value means that token resolved to nothing.
    /// </summary>
    public IReadOnlyDictionary<string, string> SampleTokens { get; set; } =
        new Dictionary<string, string>();

    /// <summary>Tokens still unresolved after rendering (no sample value).</summary>
    public IReadOnlyList<string> UnresolvedTokens { get; set; } = null!;

    /// <summary>
    /// Read together with BodyLength and ChannelLimit, which feed the same UI counter.
    /// </summary>
    public bool WasTruncated { get; set; }
    public int BodyLength { get; set; }

    /// <summary>The channel's hard character limit, for the UI counter.</summary>
    public int ChannelLimit { get; set; }
}
