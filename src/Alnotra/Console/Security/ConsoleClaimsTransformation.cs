/*
 * Holds only a cookie-name constant; the class has no other members.
 */
namespace Alnotra.Console.Security;

public sealed class ConsoleClaimsTransformation
{
    public const string OrgCookie = ".alnotra.console.org";
}
