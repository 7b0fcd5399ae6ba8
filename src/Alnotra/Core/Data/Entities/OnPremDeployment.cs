namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A customer's on-premises installation.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class OnPremDeployment
{
}
