namespace Alnotra.Messaging.Entities;

/// <summary>
/// A suggested amount on the customer recharge page. Sorting and activity live on the
/// row because different products already wanted different quick amounts.
/// </summary>
public class RechargePack
{
    public int RechargePackId { get; set; }
    public short? ProductId { get; set; }
    public decimal Amount { get; set; }
    public string? Label { get; set; }
    public int SortOrder { get; set; }
    /// <summary>
    /// Defaults to true, so a new pack is offered on the page unless it is switched off.
    /// </summary>
    public bool IsActive { get; set; } = true;
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
    public Guid? UpdatedByUserId { get; set; }
}
