/*
 * Carries a billing tax profile as a mutable form where every field except PricesInclusive is
 * nullable, so an unset value stays distinct from zero or empty.
 */
using System;

namespace Alnotra.Core.Data.Billing;

public sealed class TaxProfileForm
{
    public string? LegalName { get; set; }
    public string? Gstin { get; set; }
    public string? Pan { get; set; }
    public short? StateId { get; set; }
    public string? Address { get; set; }
    public string? BankDetails { get; set; }
    public string? DefaultSac { get; set; }
    public decimal? GstRate { get; set; }
    public int? DueDays { get; set; }
    public string? InvoicePrefix { get; set; }
    public string? LutNumber { get; set; }
    /// <summary>
    /// LutValidFrom and LutValidTo are independent nullable dates; nothing here requires both to be
    /// set or orders them.
    /// </summary>
    public DateOnly? LutValidFrom { get; set; }
    public DateOnly? LutValidTo { get; set; }
    public string? Tan { get; set; }
    public string? Cin { get; set; }
    public string? SignatoryName { get; set; }
    public string? City { get; set; }
    public string? PostalCode { get; set; }
    public string? BankName { get; set; }
    public string? BankAccountName { get; set; }
    public string? BankAccountNumber { get; set; }
    public string? BankIfsc { get; set; }
    /// <summary>
    /// A plain bool, so it reads false when never set.
    /// </summary>
    public bool PricesInclusive { get; set; }
}
