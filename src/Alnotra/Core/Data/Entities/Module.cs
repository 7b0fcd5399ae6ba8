namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A product FEATURE MODULE — Attend, FlowDesk, BeamWork (Alnotra.Identity); Quote, Invoice,
/// Order (FinTrack). Directly subscribable (KindOfBuy = Module), bundled into a
/// plan tier via ModuleTypeID, or promotional/coupon-gated.
/// </summary>
public class Module
{
    public int Id { get; set; }
    public short ProductId { get; set; }
    /// <summary>
    /// Host apps look modules up by code, so changing a Code breaks that lookup.
    /// </summary>
    public string Code { get; set; } = null!;
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public short SortOrder { get; set; }
    public bool IsActive { get; set; } = true;

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
