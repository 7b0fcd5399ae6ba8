using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>Outcome of a write-off request/decide call.</summary>
public sealed record WriteOffOutcome(bool Done, Guid ApprovalId, string? Message, InvoiceWriteOff? WriteOff);
