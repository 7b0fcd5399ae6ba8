using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Content;

/// <summary>One timeline entry: when, state, text.</summary>
public sealed record IncidentUpdate(DateTime At, IncidentStatus Status, string Text);

/// <summary>Incident for the UI with its components and updates.</summary>
public sealed record IncidentView(
    Incident Incident,
    IReadOnlyList<string> Components,
    IReadOnlyList<IncidentUpdate> Updates);

/// <summary>
/// Whole status page: the overall state, each component paired with its product slug, and incidents
/// split into open, scheduled and recent lists.
/// </summary>
public sealed record StatusPage(
    ComponentStatus Overall,
    IReadOnlyList<(StatusComponent Component, string ProductSlug)> Components,
    IReadOnlyList<IncidentView> Open,
    IReadOnlyList<IncidentView> Scheduled,
    IReadOnlyList<IncidentView> Recent);
