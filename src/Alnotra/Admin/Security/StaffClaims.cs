/*
 * Claim type names for staff identities; the staff-specific ones share the alnotra_staff_ prefix.
 */
namespace Alnotra.Admin.Security;

public static class StaffClaims
{
    public const string Role = "alnotra_staff_role";
    public const string Checked = "alnotra_staff_checked";
    public const string Subject = "sub";
    public const string Name = "name";
    public const string UserType = "user_type";
}
