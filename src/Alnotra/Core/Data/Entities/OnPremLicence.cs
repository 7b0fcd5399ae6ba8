namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A licence issued to an on-premises installation.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class OnPremLicence
{
}
