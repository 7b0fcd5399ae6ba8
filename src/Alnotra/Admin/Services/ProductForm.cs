/*
 * Only settable properties with no checks or logic, so whatever a caller assigns is kept as given.
 */
namespace Alnotra.Admin.Services;

/// <summary>Mutable bind model for the new/edit form.</summary>
public sealed class ProductForm
{
    /// <summary>
    /// Starts null despite the non-nullable type, so Name and Domain must be assigned before they
    /// are read.
    /// </summary>
    public string Name { get; set; } = null!;
    public string Domain { get; set; } = null!;
    public string? AppBaseUrl { get; set; }
    public string? ProvisionWebhookUrl { get; set; }
    public string? WorkspaceOpenPath { get; set; }
    public string? StaffSupportPath { get; set; }
    public string? PartnerAreaPath { get; set; }
    public string? PartnerAreaLabel { get; set; }
    public string? BrandColor { get; set; }
    public string? SupportEmail { get; set; }
    public string? SupportPhone { get; set; }
    public string? UsersFeatureCode { get; set; }
    /// <summary>
    /// Defaults to false, so a new form starts inactive unless set.
    /// </summary>
    public bool IsActive { get; set; }
    public short SortOrder { get; set; }
}
