namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One closure of an organisation or a product workspace, moving through its stages.
/// </summary>
public class Offboarding
{
    public OffboardingStage Stage { get; set; } = OffboardingStage.Initiated;

    /// <summary>Who asked for the closure; only the owner's own request can be cancelled by them.</summary>
    public OffboardingVia RequestedVia { get; set; }

    /// <summary>Past this moment the closure can no longer be cancelled.</summary>
    public DateTime? CancelWindowUntilUtc { get; set; }
}
