/*
 * Defines one public constant, an event name for entitlement changes.
 */
namespace Alnotra.Core.Data.Plans;

public sealed class AddOnService
{
    public const string EntitlementsChangedEvent = "entitlements.changed";
}
