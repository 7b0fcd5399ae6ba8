using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

/// <summary>
/// One recorded security incident, as the operator's incident list reads it.
/// </summary>
public sealed record OrganisationIncidentRow(
    int IncidentId,
    string? Reference,
    string Title,
    byte Severity,
    SecurityIncidentStatus Status,
    bool IsPersonalDataBreach,
    DateTime DetectedAtUtc,
    int? RecordCount,
    string? Note,
    DateTime? NotifiedAtUtc);

/// <summary>
/// What AN AFFECTED PERSON SEES of an incident about THEIR account -
/// what happened, how serious, how we responded, and whether THEY were
/// told. Not the operator's case file.
/// </summary>
public sealed record TenantIncidentView(
    string? Reference,
    string Title,
    string WhatHappened,
    string Severity,
    string Status,
    DateTime DetectedAtUtc,
    DateTime? ContainedAtUtc,
    DateTime? PrincipalsNotifiedAtUtc,
    DateTime? YouWereToldAtUtc,
    int? RecordsAffected,
    string? Note);
