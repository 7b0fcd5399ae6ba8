namespace Alnotra.Messaging.Communication;

/// <summary>
/// One configured recharge pack, built from the catalogue row. ProductId is
/// null for an ALNOTRA-wide pack, which every product may use.
/// </summary>
public sealed record RechargePackRow(
    int RechargePackId,
    short? ProductId,
    decimal Amount,
    string Label,
    int SortOrder,
    bool IsActive,
    DateTime? UpdatedAt);
