namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A workspace's subscription to a plan.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class Subscription
{
}
