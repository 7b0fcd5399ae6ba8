/*
 * Per-step status record with a done flag and optional completion time; Current and Target default
 * to null.
 */
using System;

namespace Alnotra.Core.Data.Content;

public sealed record StepState(
    string Code,
    string Title,
    string? HelpUrl,
    string? DeepLink,
    bool IsRequired,
    bool Done,
    DateTime? CompletedAtUtc,
    int? Current = null,
    int? Target = null
);
