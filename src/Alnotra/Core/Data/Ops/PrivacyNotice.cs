namespace Alnotra.Core.Data.Ops;

/*
 * The privacy notice, for display: its version, when it takes effect,
 * the languages it is registered in and the languages it still lacks.
 *
 * Lists, not dictionaries, so the declared order survives to the picker.
 */

/// <summary>
/// The notice and the languages it is registered in.
/// </summary>
public sealed record PrivacyNotice(
    string Version,
    DateOnly? Effective,
    IReadOnlyList<(string Code, string Name)> Languages,
    IReadOnlyList<(string Code, string Name)> Missing);
