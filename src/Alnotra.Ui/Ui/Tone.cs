namespace Alnotra.Ui;

/// <summary>
/// What a business status implies, as <see cref="StatusTones"/> reads it: good, informative,
/// needing attention, bad, or nothing in particular.
/// </summary>
public enum Tone
{
    Neutral,
    Ok,
    Info,
    Warn,
    Bad,
}
