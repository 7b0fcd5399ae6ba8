namespace Alnotra.Core.Common.Security.Onprem;

/// <summary>
/// One key of the on-premises licence signing fleet: licences are signed with it and the
/// installations check them against its public half.
/// The app passes it through from the server and reads none of its fields.
/// </summary>
public sealed class SigningKey
{
}
