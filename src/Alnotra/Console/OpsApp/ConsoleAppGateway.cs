/*
 * Defines the X-Alnotra-Org header name as a shared constant for the console ops app.
 */
namespace Alnotra.Console.OpsApp;

public static class ConsoleAppGateway
{
    public const string OrgHeader = "X-Alnotra-Org";
}
