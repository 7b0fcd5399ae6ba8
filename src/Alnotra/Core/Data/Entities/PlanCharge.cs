namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A charge a plan bills besides its price.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class PlanCharge
{
}
