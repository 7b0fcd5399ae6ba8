/*
 * Byte-sized user categories; numbering starts at one, so the default zero names no member.
 */
namespace Alnotra.Core.Common.Enums;

public enum UserType : byte
{
    AlnotraStaff = 1,
    TenantUser = 2,
    PartnerUser = 3
}
