using System;

namespace Alnotra.Core.Data.Practices;

/// <summary>Effective feature availability for a practice.</summary>
public sealed record PracticeFeatureView(
    string Code,
    string Name,
    string Type,
    bool Enabled,
    int? Limit);
