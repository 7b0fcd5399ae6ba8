namespace Alnotra.Core.Data.Entities;

/// <summary>
/// What a plan grants of one feature.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class PlanFeature
{
}
