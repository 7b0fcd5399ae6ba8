namespace Alnotra.Payments.Abstractions;

/// <summary>One split of a batched transfer. `TransferId` is the transfer's id; `ProviderAccountId` the payee's provider account; `Amount` the share.</summary>
public sealed record GatewayTransferLine(Guid TransferId, string ProviderAccountId, decimal Amount, string Label);
