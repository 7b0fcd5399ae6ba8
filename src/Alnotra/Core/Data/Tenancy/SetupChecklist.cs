/*
 * Holds one product's setup items with its stage, and tallies them: done, still outstanding, and
 * whether anything blocks going live.
 */
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Tenancy;

public sealed record SetupItem(string Key, string Title, SetupState State, string Detail, string? Href);

public sealed record SetupChecklist(
    short ProductId,
    string Product,
    ProductStage Stage,
    IReadOnlyList<SetupItem> Items)
{
    public int Done => Items.Count(i => i.State == SetupState.Done);
    public int Required => Items.Count(i => i.State is SetupState.Required or SetupState.ToDo);
    public bool ReadyForLive => Items.All(i => i.State != SetupState.ToDo);
}
