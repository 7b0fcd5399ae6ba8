/*
 * Records a deduction against one invoice, with optional date, certificate number and notes.
 */
using System;

namespace Alnotra.Core.Data.Billing;

public sealed record TdsInput(
    Guid InvoiceId,
    string Section,
    decimal RatePercent,
    decimal Amount,
    DateOnly? DeductedOn,
    string? CertificateNumber = null,
    string? Notes = null);
