namespace Alnotra.Payments.Abstractions;

/// <summary>Per-line outcome of a transfer batch; `ProviderTransferId` is the provider's id for the transfer.</summary>
public sealed record GatewayTransferLineResult(Guid TransferId, bool Created, bool Processed, string? ProviderTransferId, string? ErrorDetail);
