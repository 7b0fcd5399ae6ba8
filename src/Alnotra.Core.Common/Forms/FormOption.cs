/*
 * Immutable records with value equality holding form data: options, countries with dial codes,
 * captcha settings and contact channels.
 */
namespace Alnotra.Core.Common.Forms;

/// <summary>
/// Hint is optional and defaults to null, so callers may pass only Code and Label.
/// </summary>
public sealed record FormOption(string Code, string Label, string? Hint = null);
public sealed record FormCountry(string Iso, string Name, string Dial);
public sealed record FormCaptcha(string Mode, string SiteKey);
public sealed record FormChannels(string WhatsApp, string WhatsAppLink, string Phone, string Email);
