namespace Alnotra.Core.Data.Entities;

/// <summary>
/// The trial, grace and closure rules a product or plan applies to its workspaces.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class LifecyclePolicy
{
}
