namespace Alnotra.Core.Data.Plans;

/// <summary>One controllable platform capability for the merchant portal.
/// </summary>
public sealed record CapabilityControl(string ProductCode, string Capability,
    string Label, string? SwitchFeature, string HoldCode, string PlatformFlag,
    string HoldEvent, string PlatformEvent);

/// <summary>One hold on a platform capability, as the merchant portal lists
/// it.</summary>
public sealed record CapabilityHoldRow(Guid Id, string HoldCode, string? Reason,
    DateTime HeldAtUtc, Guid? HeldBy, DateTime? UntilUtc, DateTime? ReleasedAtUtc,
    Guid? ReleasedBy, string? ReleaseNote, bool AutoReleased);

/// <summary>Hold business rules.</summary>
public sealed class CapabilityHoldService
{
    /// <summary>The longest a hold may run, in days.</summary>
    public const int MaxHoldDays = 366;
}
