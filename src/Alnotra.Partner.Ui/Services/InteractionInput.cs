using Alnotra.Ops.Contracts;

namespace Alnotra.Partner.Ui.Services;

// The captured fields of one recorded interaction, including the ids of any
// attached photos, voice note, demo or presentation session.
public sealed record InteractionInput(
    Guid Id,
    Guid? LeadCaseId,
    Guid? OrganisationId,
    InteractionKind Kind,
    DateTime? OccurredAtUtc,
    InteractionOutcome Outcome,
    string? Notes,
    DateOnly? NextStepOn,
    string? NextStepText,
    decimal? Latitude,
    decimal? Longitude,
    int? AccuracyMetres,
    IReadOnlyList<Guid>? PhotoFileIds = null,
    Guid? VoiceFileId = null,
    Guid? DemoId = null,
    Guid? PresentationSessionId = null);
