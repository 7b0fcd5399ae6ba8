using System;

namespace Alnotra.Core.Data.Practices;

/// <summary>A practice option for a payer-owned client context.</summary>
public sealed record PayerPracticeOption(
    Guid PracticeId,
    string PracticeName,
    Guid EngagementId,
    bool HasBillingDetails);
