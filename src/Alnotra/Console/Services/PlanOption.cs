using Alnotra.Core.Common.Enums;

namespace Alnotra.Console.Services;

/// <summary>One row of a product's plan ladder — a plan with its price per cycle.</summary>
/// <param name="Highlights">Display strings, e.g. ["3 members", "Unlimited workspaces"].</param>
public sealed record PlanOption(
    int Id,
    string Code,
    string Name,
    string Tagline,
    byte Tier,
    IReadOnlyDictionary<BillingCycle, decimal> Prices,
    IReadOnlyList<string> Highlights,
    BillingCycle? DefaultCycle = null);
