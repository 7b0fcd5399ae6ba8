/*
 * Describes one written-off invoice, with its amount, reason and date, and holds the name of the
 * setting that gives the minimum invoice age for a write-off.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public sealed record WriteOffRow(Guid Id, Guid InvoiceId, string InvoiceNumber, Guid OrganisationId, string? Customer, decimal Amount, string? ReasonCode, string? Reason, DateOnly WrittenOffOn);

public sealed class InvoiceWriteOffService
{
	/// <summary>The installation setting the floor is read from.</summary>
	public const string MinAgeSetting = "billing.writeOff.minAgeDays";
}
