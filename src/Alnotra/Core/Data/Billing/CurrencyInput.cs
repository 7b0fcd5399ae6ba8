namespace Alnotra.Core.Data.Billing;

/// <summary>The admin's reference-data intent. There is no enabled gate: every code an
/// upstream system uses (<see cref="Culture"/>) is enabled by definition, so the registry is
/// purely codes, symbols and decimal places, never a toggle.</summary>
public sealed record CurrencyInput(string Code, string Name, string Symbol, byte Decimals, string Culture, short SortOrder);
