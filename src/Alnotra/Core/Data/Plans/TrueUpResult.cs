namespace Alnotra.Core.Data.Plans;

/// <summary>The counts of a live-meter true-up pass: units checked, billed and warned.</summary>
public sealed record TrueUpResult(int Checked, int Billed, int Warned);
