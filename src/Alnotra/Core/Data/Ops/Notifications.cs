namespace Alnotra.Core.Data.Ops;

/// <summary>One owner that support may assist: who to ask, and how to reach them.</summary>
/// <param name="UserId">The owner's user id.</param>
/// <param name="Name">Who it is, for the consent screen.</param>
/// <param name="Phone">The owner's mobile number; an empty string when there is none.</param>
/// <param name="Email">The owner's e-mail; an empty string when there is none.</param>
/// <param name="IsOwner">Whether the account is the site's owner.</param>
public sealed record AssistRecipient(Guid UserId, string Name, string Phone, string Email, bool IsOwner);

/// <summary>
/// The template names the assist prompt and its audit entry use.
/// </summary>
public sealed class AssistNotices
{
    /// <summary>
    /// The event the owners are told of before the consent opens.
    /// </summary>
    public const string RequestedTemplate = "AssistConsentRequested";

    /// <summary>
    /// The record of what support was granted once the session starts.
    /// </summary>
    public const string StartedTemplate = "PlatformAssistSessionStarted";

    /// <summary>
    /// The class holds only constants, so an instance carries nothing. Const values are copied into
    /// calling code when it compiles, so changing a template name needs those callers rebuilt.
    /// </summary>
    public AssistNotices()
    {
    }
}
