namespace Alnotra.Core.Data.Entities;

// A downloadable piece of partner marketing collateral — a brochure, a logo pack,
// a deck. The file itself is referenced through FileId (FileRecords.Id).
// A surrogate Id rather than
// reusing the FileRecords id itself, so an asset row's identity is stable even if
// the same file is later re-attached under a new row.
public class PartnerAsset
{
    public int Id { get; set; }

    /// <summary>NULL = a generic asset every eligible partner can see; set = product-specific.</summary>
    public short? ProductId { get; set; }

    public string Title { get; set; } = null!;

    /// <summary>Free-text grouping on the portal page — admin-editable catalog (e.g. brochure, logo pack, deck, demo guide).</summary>
    public string Category { get; set; } = null!;

    /// <summary>
    /// Several asset rows may share one FileId, because the asset's identity is Id, not the file.
    /// </summary>
    public Guid FileId { get; set; }                   // FileRecords.Id

    public bool IsActive { get; set; } = true;

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }
}
