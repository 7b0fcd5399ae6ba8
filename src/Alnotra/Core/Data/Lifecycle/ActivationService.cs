using Alnotra.Ops.Contracts;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>A tenant's activation — how much of the product they are actually using.</summary>
public sealed record ActivationView(Guid TenantId, int Score, IReadOnlyList<ActivationItem> Items,
    DateTime? FullyActivatedAtUtc, DateTime ComputedAtUtc);

/// <summary>
/// One checklist item: a weight and whether it has been done.
///
/// <para><paramref name="Code"/> is a product metric code, or one of the codes
/// <see cref="ActivationService.PaidInvoiceCode"/> / <see cref="ActivationService.UsersInvitedCode"/>
/// that live inside this library.</para>
/// </summary>
public sealed record ActivationItem(string Code, string Title, byte Weight, bool Done, string Source);

/// <summary>A tenant's activation score.</summary>
public sealed class ActivationService
{
    /// <summary>Item code for "a first invoice is paid".</summary>
    /// <remarks>
    /// In the library so every product shares one definition.
    /// </remarks>
    public const string PaidInvoiceCode = "alnotra.paid_invoice";

    /// <summary>Item code for "at least one user beyond the admin".</summary>
    public const string UsersInvitedCode = "alnotra.users_invited";
}
