/*
 * Two decimal amount thresholds, each defaulting to 10000, under the Admin:Messaging section name.
 */
namespace Alnotra.Admin.Services;
public sealed class MessagingAdminOptions
{
  public const string SectionName = "Admin:Messaging";
  public decimal LargeAdjustmentAmount { get; set; } = 10000m;
  public decimal LargeCreditGrantAmount { get; set; } = 10000m;
}
