/*
 * Serves the tenant detail panels by forwarding every instance call to the ops gateway. The
 * gateway receives a "TenantPanels.X" name matching the calling method, a boolean flag, the
 * arguments packed positionally into an array, and the cancellation token, and it returns the
 * typed result. Reads (tickets, wallet, billing, documents, entitlement) pass false for the flag,
 * while the document, entitlement and wallet changes pass true. The static role checks are pure
 * string tests that callers can run before offering those changes.
 */
using Alnotra.Messaging.Contracts;
using Alnotra.Ops.Contracts;
using Microsoft.AspNetCore.Http;
using Alnotra.Admin.Security;

namespace Alnotra.Admin.Services;
/// <summary>The 360 panels of TenantDetail: documents, entitlement, billing, data, tickets.</summary>
public sealed class TenantPanels
{
  public const int ListSize = 50;

  /// <summary>
  /// The only collaborator, set once in the constructor; no method caches or alters the gateway's
  /// results on the way through.
  /// </summary>
  private readonly IOpsGateway _gw;
  public TenantPanels(IOpsGateway gw) => _gw = gw;

  /// <summary>
  /// The array holds tenantId and then closed; the gateway sees only positions, so reordering
  /// arguments here changes what reaches it.
  /// </summary>
  public Task<IReadOnlyList<Alnotra.Core.Data.Cases.CaseRow>> TicketsAsync(Guid tenantId, bool closed,
    CancellationToken ct = default)
    => _gw.CallAsync<IReadOnlyList<Alnotra.Core.Data.Cases.CaseRow>>("TenantPanels.TicketsAsync", false,
      [tenantId, closed], ct);

  /// <summary>
  /// The result is nullable, so panels must handle a tenant for which no wallet view comes back.
  /// </summary>
  public Task<TenantWalletView?> WalletAsync(Guid tenantId, CancellationToken ct = default)
    => _gw.CallAsync<TenantWalletView?>("TenantPanels.WalletAsync", false, [tenantId], ct);

  /// <summary>
  /// The caller supplies today instead of the gateway reading a clock, so the billing view is
  /// computed against that date.
  /// </summary>
  public Task<TenantBillingView> BillingAsync(Guid tenantId, DateOnly today, CancellationToken ct = default)
    => _gw.CallAsync<TenantBillingView>("TenantPanels.BillingAsync", false, [tenantId, today], ct);

  public Task<Alnotra.Core.Application.Documents.TenantDocumentOverview> DocumentsAsync(Guid tenantId,
    CancellationToken ct = default)
    => _gw.CallAsync<Alnotra.Core.Application.Documents.TenantDocumentOverview>(
      "TenantPanels.DocumentsAsync", false, [tenantId], ct);

  /// <summary>Platform verifies a tenant document.</summary>
  public Task<ActionResult> VerifyDocumentAsync(StaffActor actor, Guid tenantId, Guid documentId,
    CancellationToken ct = default)
    => _gw.CallAsync<ActionResult>("TenantPanels.VerifyDocumentAsync", true,
      [tenantId, documentId], ct);

  /// <summary>Platform rejects a tenant document.</summary>
  public Task<ActionResult> RejectDocumentAsync(StaffActor actor, Guid tenantId, Guid documentId,
    string reason, CancellationToken ct = default)
    => _gw.CallAsync<ActionResult>("TenantPanels.RejectDocumentAsync", true,
      [tenantId, documentId, reason], ct);

  /// <summary>Platform-side upload of a document on behalf of a tenant.</summary>
  public Task<ActionResult> UploadDocumentAsync(StaffActor actor, Guid tenantId, IFormFile file,
    string typeText, string number, string validFrom, string validTo, bool organisationLevel,
    CancellationToken ct = default)
    => _gw.CallAsync<ActionResult>("TenantPanels.UploadDocumentAsync", true,
      [tenantId, file, typeText, number, validFrom, validTo, organisationLevel], ct);

  /// <summary>The effective communication entitlement of the tenant.</summary>
  public Task<CommunicationEntitlementDto?> EntitlementAsync(Guid tenantId, CancellationToken ct = default)
    => _gw.CallAsync<CommunicationEntitlementDto?>("TenantPanels.EntitlementAsync", false,
      [tenantId], ct);

  /// <summary>Replaces the tenant's communication entitlement.</summary>
  public Task<ActionResult> SaveEntitlementAsync(StaffActor actor, Guid tenantId, bool isEnabled,
    bool sms, bool whatsApp, bool email, bool push, bool inApp, string? reason,
    CancellationToken ct = default)
    => _gw.CallAsync<ActionResult>("TenantPanels.SaveEntitlementAsync", true,
      [tenantId, isEnabled, sms, whatsApp, email, push, inApp, reason], ct);

  /// <summary>
  /// Unlike the two checks below, this one consults AdminPolicies under the "admin.message-billing"
  /// key rather than a fixed role list.
  /// </summary>
  public static bool CanChangeEntitlement(string role)
    => AdminPolicies.Allows("admin.message-billing", role);

  /// <summary>Which platform roles may credit a tenant's wallet.</summary>
  public static bool CanAdjustWallet(string role)
  {
    // Ordinal, case-sensitive comparison: "finance" passes, while "Finance" or a null role falls
    // through to false.
    if (role == "superadmin" || role == "finance") return true;

    return false;
  }

  /// <summary>A platform-initiated wallet credit; the amount travels as text.</summary>
  public Task<ActionResult> AdjustWalletAsync(StaffActor actor, Guid tenantId, string amountText,
    string reason, CancellationToken ct = default)
    => _gw.CallAsync<ActionResult>("TenantPanels.AdjustWalletAsync", true,
      [tenantId, amountText, reason], ct);

  /// <summary>Platform roles entitled to verify or reject tenant documents.</summary>
  public static bool CanVerifyDocuments(string role)
   => role == "superadmin" || role == "support" || role == "finance";
}
