namespace Alnotra.Core.Data.Lifecycle;

/// <summary>What a handover injector hands the onboarding wizard pre-selected.</summary>
public sealed record OnboardingHandoverInput(DateOnly? WorkEndedOn, string? TrainedContactName,
    string? TrainedContactRole, string? WhatWasDone, string? WhatWasLeft);
