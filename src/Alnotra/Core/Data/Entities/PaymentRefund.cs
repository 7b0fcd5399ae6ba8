namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A refund recorded against a workspace's payment.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class PaymentRefund
{
}
