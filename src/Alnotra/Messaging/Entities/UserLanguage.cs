namespace Alnotra.Messaging.Entities;

/// <summary>
/// A user's persisted preferred language for user-scoped notifications. "Language" is a .NET
/// culture code here.
/// </summary>
public class UserLanguage
{
    public Guid UserId { get; set; }
    /// <summary>
    /// A .NET culture code such as en-US.
    /// </summary>
    public string LanguageCode { get; set; } = null!;
}
