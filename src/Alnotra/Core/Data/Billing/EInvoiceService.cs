/*
 * Declares one public constant, MaxAttempts, equal to eight, on an otherwise empty sealed class.
 */
namespace Alnotra.Core.Data.Billing;

public sealed class EInvoiceService
{
	/// <summary>Retry ceiling.</summary>
	public const int MaxAttempts = 8;
}
