using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Content;

/// <summary>One paid add-on a site owner can turn on.</summary>
public sealed record SiteAddOn(
    string Name, string Description, string Category,
    decimal Price, BillingCycle Cycle, string PerUnitLabel);
