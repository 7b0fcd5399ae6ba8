/*
 * Action keys in the approvals namespace, each a lowercase dotted area.action string such as
 * tenant.purge or partner.payout.
 */
namespace Alnotra.Core.Data.Approvals;

public static class ApprovalActions
{
    public const string TenantPurge = "tenant.purge";
    public const string PartnerPayout = "partner.payout";
    public const string PartnerDecertify = "partner.decertify";
    public const string AssistWrite = "assist.write";
    /// <summary>
    /// The key value is payment.refund and has no size marker, so the Large in the member name is
    /// not part of the stored string.
    /// </summary>
    public const string RefundLarge = "payment.refund";
    public const string WalletAdjustLarge = "wallet.adjust";
    public const string CreditGrantLarge = "credit.grant";
    public const string InvoiceWriteOff = "invoice.write_off";
    public const string ProductRetire = "product.retire";
    public const string PartnerOwnerTransfer = "partner.owner_transfer";
    public const string PartnerAttribution = "partner.attribution";
    public const string RetentionRun = "retention.run";
}
