using System.Collections.Generic;

namespace Alnotra.Payments.Contracts;

// Expected column headers for a gateway settlement sheet. Submitted rows are
// keyed by these same names.
public sealed record SettlementColumnMap
{
    /// <summary>
    /// Each value is a header name, used as the key into SettlementSheetRow.Cells.
    /// </summary>
    public string SettlementReference { get; init; }
    public string SettledOn { get; init; }
    public string PaymentReference { get; init; }
    public string OrderReference { get; init; }
    public string Gross { get; init; }
    public string Fee { get; init; }
    public string TaxOnFee { get; init; }
    public string Net { get; init; }
    public string Currency { get; init; }
}

// Cells are keyed by the literal header text from the gateway's export.
public sealed record SettlementSheetRow(
    int Line,
    Dictionary<string, string> Cells);

public sealed record ImportSettlementRequest
{
    public string FileName { get; init; } = "";
    public SettlementColumnMap ColumnMap { get; init; } = new();
    /// <summary>
    /// Defaults to an empty list, so an omitted list reads as empty rather than null.
    /// </summary>
    public List<SettlementSheetRow> Rows { get; init; } = new();
}
