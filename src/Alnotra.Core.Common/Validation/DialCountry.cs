namespace Alnotra.Core.Common.Validation;

/// <summary>
/// One entry in the dial-code picker: the ISO 3166-1 alpha-2 code, the display name, and the
/// international calling prefix with its leading +, e.g. "+91".
/// </summary>
public sealed record DialCountry(string IsoCode, string Name, string DialCode);
