namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A discount code a workspace can apply to its invoices.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class Coupon
{
}
