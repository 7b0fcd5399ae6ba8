using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
///     What the form gathers for a credit grant.
/// </summary>
public sealed class CreditGrantForm
{
	public decimal Amount { get; set; }

	/// <summary>
	/// A grant whose form never sets this carries Goodwill as its source.
	/// </summary>
	public TenantCreditSource Source { get; set; } = TenantCreditSource.Goodwill;

	public string? Reason { get; set; }

	public short? ProductId { get; set; }

	public Guid? TenantId { get; set; }

	public DateOnly? ExpiresOn { get; set; }
}
