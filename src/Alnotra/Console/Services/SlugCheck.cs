/*
 * Holds one slug-availability result: the slug, a flag and an optional suggestion.
 */
namespace Alnotra.Console.Services;

/// <summary>
/// Suggestion is nullable, so callers must handle it being absent.
/// </summary>
public sealed record SlugCheck(string Slug, bool Available, string? Suggestion);
