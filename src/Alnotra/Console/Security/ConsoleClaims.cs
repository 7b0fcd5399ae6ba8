namespace Alnotra.Console.Security;

public static class ConsoleClaims
{
    /// <summary>
    /// Standard claim names first; console-specific ones use the alnotra_console_ prefix, apart from
    /// staff claims.
    /// </summary>
    public const string Subject = "sub";
    public const string Name = "name";
    public const string Phone = "phone_number";
    public const string Email = "email";
    public const string Organisation = "alnotra_console_org";
    public const string Role = "alnotra_console_role";
    public const string Checked = "alnotra_console_checked";
    public const string Partner = "alnotra_console_partner";
}
