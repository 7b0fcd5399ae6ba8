namespace Alnotra.Core.Data.Billing;

/// <summary>One invoice line, already rendered to text.</summary>
public sealed record PdfLine(string Description, string Sac, string Quantity, string Rate, string Taxable);
