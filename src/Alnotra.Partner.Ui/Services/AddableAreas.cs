/*
 * Immutable records that group territory and city choices, each with an id, a name and a taken
 * flag.
 */
namespace Alnotra.Partner.Ui.Services;

public sealed record AddableAreas(IReadOnlyList<AreaChoice> Territories, IReadOnlyList<AreaChoice> Cities);
public sealed record AreaChoice(int Id, string Name, bool Taken);
