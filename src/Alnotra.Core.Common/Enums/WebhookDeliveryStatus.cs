/*
 * Byte-sized webhook delivery states; numbering starts at one, so the default zero names no
 * member.
 */
namespace Alnotra.Core.Common.Enums;

public enum WebhookDeliveryStatus : byte
{
    Pending = 1,
    Succeeded = 2,
    Failed = 3,
    GaveUp = 4
}
