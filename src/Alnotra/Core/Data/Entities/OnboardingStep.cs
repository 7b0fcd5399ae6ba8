namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A product-specific onboarding checklist step. Product-scoped, not global -
/// a Stock Manager tenant and a Deliver tenant get different lists. HelpUrl
/// points at a Tier 2 KB article; DeepLink at the right workspace screen.
/// </summary>
public class OnboardingStep
{
    public int Id { get; set; }
    /// <summary>
    /// Required: every step belongs to one product.
    /// </summary>
    public short ProductId { get; set; }

    public string Code { get; set; } = default!;   // stable slug: "first_customer"
    public string Title { get; set; } = default!;
    public string? HelpUrl { get; set; }    // e.g. "/kb/first-journey-delivery"
    public string? DeepLink { get; set; }   // e.g. "/customers/new"

    /// <summary>
    /// Orders the checklist within a product.
    /// </summary>
    public short SortOrder { get; set; }
    public bool IsRequired { get; set; }
    /// <summary>
    /// Defaults to false, unlike most flags here, so a new step starts inactive.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Weighted-progress weight: 50%
    /// activation-rate target, the target and the weight CO-DESIGNED on the
    /// registry's own label. Default 1.
    /// </summary>
    public byte Weight { get; set; } = 1;
}
