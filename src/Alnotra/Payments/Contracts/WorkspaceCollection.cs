/*
 * Immutable record of one tenant workspace's collection count and amounts, where the product and
 * commission may be null.
 */
namespace Alnotra.Payments.Contracts;

public sealed record WorkspaceCollection(
    Guid TenantId,
    string Workspace,
    short? ProductId,
    int Count,
    decimal Charges,
    decimal Refunds,
    decimal Net,
    decimal? Commission);
