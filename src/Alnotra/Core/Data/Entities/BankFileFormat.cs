namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One definition of the CSV file a bank's blank-cheque upload portal expects.
/// The <em>what</em> — every column's header name, the order the portal wants it in,
/// and what value it takes — lives in <see cref="ColumnsJson"/>;
/// the <em>how</em> stays fixed, in <see cref="Core.Common.CsvFormat"/>. An admin may
/// add or replace an entry here without changing any code.
/// </summary>
public class BankFileFormat
{
    /// <summary>Short stable id operators select by (e.g. sample-bank); unique.</summary>
    public string Code { get; set; } = null!;
    /// <summary>Display name for the dropdown and the generation screen.</summary>
    public string Name { get; set; } = null!;
    /// <summary>Single delimiter character the portal CSV uses (default a comma).</summary>
    public string Delimiter { get; set; } = ",";
    /// <summary>Whether the first row is a header — definitions for portals that omit it.</summary>
    public bool HasHeader { get; set; } = true;
    /// <summary>The column layout as JSON: an ordered array of BankFileColumn objects.</summary>
    public string ColumnsJson { get; set; } = "[]";
    /// <summary>Date format string applied to DateOfPayment.</summary>
    public string DateFormat { get; set; } = "dd-MM-yyyy";
    /// <summary>File extension of the delivered file, without a dot.</summary>
    public string FileExtension { get; set; } = "csv";
    /// <summary>
    /// Generated files record Code as their FormatCode, so switch a format off here instead of
    /// deleting the row.
    /// </summary>
    public bool IsActive { get; set; } = true;
    /// <summary>
    /// Sort position in the operator dropdown. The Delimiter above is a string but must hold
    /// exactly one character.
    /// </summary>
    public short SortOrder { get; set; }

    public DateTime  CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
}
