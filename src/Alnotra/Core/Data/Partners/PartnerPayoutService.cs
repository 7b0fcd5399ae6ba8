/*
 * Exposes partner payout operations (tax settings, payout batches, bank details, cancellation,
 * submission and approval decisions) as thin wrappers that each forward to the injected
 * IOpsGateway. Each call is named by joining the class name and the method name with a dot, so
 * renaming a method or the class changes the name the gateway receives. The service keeps no state
 * beyond the gateway reference.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Result of submitting a batch; RequestId is optional and stays null unless whoever builds the
/// outcome sets it.
/// </summary>
public sealed record GateOutcome(bool Done, bool AwaitingApproval, string Message, Guid? RequestId = null);

public sealed class PartnerPayoutService
{
    public const string BatchSubject = "PayoutBatch";

    private readonly IOpsGateway _gw;
    public PartnerPayoutService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// Prefixes six X characters to the given text without checking its length, so "1234" yields
    /// "XXXXXX1234" and an empty string yields just the six X characters.
    /// </summary>
    public static string Mask(string last4) => "XXXXXX" + last4;

    /// <summary>
    /// The only wrapper that passes false as the gateway's second argument, and it sends an empty
    /// argument array.
    /// </summary>
    public Task<PartnerTaxSettings> TaxAsync(CancellationToken ct = default)
        => _gw.CallAsync<PartnerTaxSettings>(nameof(PartnerPayoutService) + "." + nameof(TaxAsync), false, Array.Empty<object?>(), ct);

    public Task<IReadOnlyList<BatchRow>> BatchesAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<BatchRow>>(nameof(PartnerPayoutService) + "." + nameof(BatchesAsync), true, Array.Empty<object?>(), ct);

    public Task<BatchDetail?> BatchAsync(Guid id, CancellationToken ct = default)
        => _gw.CallAsync<BatchDetail?>(nameof(PartnerPayoutService) + "." + nameof(BatchAsync), true, new object?[] { id }, ct);

    public Task<BankView?> BankAsync(Guid partnerId, CancellationToken ct = default)
        => _gw.CallAsync<BankView?>(nameof(PartnerPayoutService) + "." + nameof(BankAsync), true, new object?[] { partnerId }, ct);

    public Task<Result> SaveTaxAsync(PartnerTaxSettings s, Guid by, CancellationToken ct = default)
        => _gw.CallAsync<Result>(nameof(PartnerPayoutService) + "." + nameof(SaveTaxAsync), true, new object?[] { s }, ct);

    public Task<Result> SetBankAsync(Guid partnerId, string holderName, string accountNumber, string ifsc, Guid by, CancellationToken ct = default)
        => _gw.CallAsync<Result>(nameof(PartnerPayoutService) + "." + nameof(SetBankAsync), true, new object?[] { partnerId, holderName, accountNumber, ifsc }, ct);

    public Task<Result> CancelAsync(Guid batchId, string reason, Guid staffUserId, CancellationToken ct = default)
        => _gw.CallAsync<Result>(nameof(PartnerPayoutService) + "." + nameof(CancelAsync), true, new object?[] { batchId, reason }, ct);

    /// <summary>
    /// Returns a GateOutcome wrapped in a Result, so a caller checks the Result first and then
    /// whether the batch is done or awaiting approval.
    /// </summary>
    public Task<Result<GateOutcome>> SubmitAsync(Guid batchId, Guid staffUserId, CancellationToken ct = default)
        => _gw.CallAsync<Result<GateOutcome>>(nameof(PartnerPayoutService) + "." + nameof(SubmitAsync), true, new object?[] { batchId }, ct);

    /// <summary>
    /// The approve flag and the optional note travel to the gateway together with the batch and
    /// request ids.
    /// </summary>
    public Task<Result> DecideAsync(Guid batchId, Guid requestId, Guid staffUserId, bool approve, string? note, CancellationToken ct = default)
        => _gw.CallAsync<Result>(nameof(PartnerPayoutService) + "." + nameof(DecideAsync), true, new object?[] { batchId, requestId, approve, note }, ct);
}
