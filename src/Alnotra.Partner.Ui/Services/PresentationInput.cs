using System;
using System.Collections.Generic;

namespace Alnotra.Partner.Ui.Services;

/// <summary>One presentation given on a device: which deck version, to whom, when, and the time spent on each slide.</summary>
public sealed record PresentationInput(
    Guid DeviceId,
    Guid SessionId,
    int VersionId,
    Guid? LeadId,
    Guid? OrganisationId,
    DateTime StartedAtUtc,
    DateTime EndedAtUtc,
    IReadOnlyList<SlideSeconds> Slides);
