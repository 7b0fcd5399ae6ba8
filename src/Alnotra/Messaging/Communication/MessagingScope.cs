using System.Linq.Expressions;
using Alnotra.Messaging.Entities;

namespace Alnotra.Messaging.Communication;

/// <summary>
/// Settings live on three levels — platform-wide, product-scoped, workspace-scoped. The template,
/// account and mapping filters share one shape: a row matches when it belongs to the workspace, or
/// when it has no workspace and is either global or belongs to the product.
/// </summary>
public static class MessagingScope
{
    /// <summary>The product id of the Alnotra family own platform — and so the top of the brand chain.</summary>
    public const short AlnotraProductId = 100;

    /// <summary>
    /// The brand a delivery belongs to: its own, unless that is absent, not positive, or <c>Alnotra</c>.
    /// </summary>
    public static short? Brand(short? productId) =>
        productId is null or <= 0 or AlnotraProductId ? null : productId;

    /// <summary>
    /// The rank a scoped configuration row takes; lower is more specific, and rank 2 is the global
    /// fallback.
    /// </summary>
    public static int Rank(Guid? tenantId, short? productId)
    {
        // A workspace id outranks any product id, so a workspace row ranks 0 whether or not it
        // also names a product.
        if (tenantId is not null) return 0;
        return productId is null ? 2 : 1;
    }

    /// <summary>The same rank, said aloud for use in a message.</summary>
    public static string Describe(Guid? tenantId, short? productId)
    {
        if (tenantId is not null) return "the workspace's own";
        return productId is null ? "the Alnotra" : $"product {productId}'s";
    }

    /// <summary>
    /// The tenantId != null guard keeps a null tenant from matching every workspace-less row of any
    /// product through TenantId == null. With no workspace and product 7, global rows and product-7
    /// rows match; a null productId leaves only global rows.
    /// </summary>
    public static Expression<Func<NotificationTemplate, bool>> Templates(Guid? tenantId, short? productId) =>
        t => tenantId != null && t.TenantId == tenantId
             || t.TenantId == null && (t.ProductId == null || t.ProductId == productId);

    /// <summary>
    /// Same filter as Templates; keep the three in step.
    /// </summary>
    public static Expression<Func<ProviderAccount, bool>> Accounts(Guid? tenantId, short? productId) =>
        a => tenantId != null && a.TenantId == tenantId
             || a.TenantId == null && (a.ProductId == null || a.ProductId == productId);

    /// <summary>
    /// Same filter as Templates; keep the three in step.
    /// </summary>
    public static Expression<Func<EventTemplateMapping, bool>> Mappings(Guid? tenantId, short? productId) =>
        m => tenantId != null && m.TenantId == tenantId
             || m.TenantId == null && (m.ProductId == null || m.ProductId == productId);
}
