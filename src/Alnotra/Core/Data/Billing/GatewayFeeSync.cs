namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Marks payment-gateway fee job remarks; callers embed this const value.
/// </summary>
public sealed class GatewayFeeSync
{
	/// <summary>Prefix marking a <c>Remarks</c> as written by this writer.</summary>
	public const string KeyPrefix = "pay:";
}
