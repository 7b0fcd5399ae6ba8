namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A workspace's request to move to another plan.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class PlanChangeRequest
{
}
