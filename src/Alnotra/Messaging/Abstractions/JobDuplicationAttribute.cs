using System;

namespace Alnotra.Messaging.Abstractions;

/// <summary>
/// Declares that a job deliberately intends to run more than once for the same
/// business subject, so the anti-duplication gate must treat this class as safe
/// rather than flag it as a near-duplicate to refactor.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
public sealed class JobDuplicationAttribute : Attribute
{
    /// <summary>
    /// Kind and Why start null despite their non-nullable type. Not inherited: each derived job
    /// needs its own attribute.
    /// </summary>
    public string Kind { get; set; }

    /// <summary>
    /// The reason this job is legitimately repeated (varying Pk / trigger /
    /// scheduled vs immediate).
    /// </summary>
    public string Why { get; set; }
}
