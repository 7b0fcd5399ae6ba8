/*
 * Immutable read model of a product release note; PublishedAtUtc is nullable.
 */
using System;

namespace Alnotra.Core.Data.Content;

public sealed record ReleaseNoteView(
    int Id,
    string ProductCode,
    string ProductName,
    string Version,
    string Title,
    string BodyMarkdown,
    DateTime? PublishedAtUtc);
