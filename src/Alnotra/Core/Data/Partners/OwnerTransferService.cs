/*
 * Runs every owner-transfer operation as a call through the injected gateway. Each call passes a
 * method-name string, a boolean flag, an argument array and the cancellation token, and returns
 * the gateway's typed result as is. The gateway reference is the only state held, so nothing
 * carries over between calls. Owner requests, code confirmation, cancellation, staff requests and
 * staff decisions return Result values, while the open-transfer lookup, the listing and the sweep
 * return rows or a count. Two static helpers build identifier strings from GUIDs without needing
 * an instance.
 */
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Partners;

public sealed class OwnerTransferService
{
    public const string Subject = "PartnerOwnerTransfer";

    public static readonly TimeSpan OtpWindow = TimeSpan.FromHours(1);

    private readonly IOpsGateway _gw;

    public OwnerTransferService(IOpsGateway gw) => _gw = gw;

    public Task<Result<OwnerTransfer>> RequestAsync(
        Guid partnerId,
        Guid ownerUserId,
        Guid toUserId,
        string? reason,
        CancellationToken ct = default
    ) =>
        _gw.CallAsync<Result<OwnerTransfer>>(
            "OwnerTransferService.RequestAsync",
            true,
            [partnerId, toUserId, reason],
            ct
        );

    public Task<Result<OwnerTransfer>> ConfirmCodeAsync(
        Guid partnerId,
        Guid transferId,
        Guid ownerUserId,
        CancellationToken ct = default
    ) =>
        _gw.CallAsync<Result<OwnerTransfer>>(
            "OwnerTransferService.ConfirmCodeAsync",
            true,
            [partnerId, transferId],
            ct
        );

    public Task<Result> CancelAsync(
        Guid partnerId,
        Guid transferId,
        Guid by,
        bool byStaff,
        CancellationToken ct = default
    ) =>
        _gw.CallAsync<Result>("OwnerTransferService.CancelAsync", true, [partnerId, transferId, byStaff], ct);

        /// <summary>
        /// The "N" format writes the GUID as 32 hex digits with no hyphens, so the result is the
        /// fixed prefix, a colon, then those 32 digits.
        /// </summary>
        public static string StepUpAction(Guid partnerId) => $"partner.owner_transfer:{partnerId:N}";
        /// <summary>
        /// Joins both GUIDs in "N" form with a colon, giving a 65-character string: 32 digits, a
        /// colon, then 32 more.
        /// </summary>
        public static string SubjectId(Guid partnerId, Guid transferId) => $"{partnerId:N}:{transferId:N}";

    public Task<OwnerTransferRow> OpenAsync(
        Guid partnerId,
        CancellationToken ct = default
    ) =>
        _gw.CallAsync<OwnerTransferRow>("OwnerTransferService.OpenAsync", true, [partnerId], ct);

    public Task<IReadOnlyList<OwnerTransferRow>> ListAsync(
        Guid partnerId,
        CancellationToken ct = default
    ) =>
        _gw.CallAsync<IReadOnlyList<OwnerTransferRow>>("OwnerTransferService.ListAsync", false, [partnerId], ct);

    public Task<Result<OwnerTransfer>> StaffRequestAsync(
        Guid partnerId,
        Guid toUserId,
        string? reason,
        Guid staffUserId,
        CancellationToken ct = default
    ) =>
        _gw.CallAsync<Result<OwnerTransfer>>(
            "OwnerTransferService.StaffRequestAsync",
            false,
            [partnerId, toUserId, reason],
            ct
        );

    public Task<Result<OwnerTransfer>> DecideAsync(
        Guid transferId,
        Guid staffUserId,
        bool approve,
        string? note,
        CancellationToken ct = default
    ) =>
        _gw.CallAsync<Result<OwnerTransfer>>(
            "OwnerTransferService.DecideAsync",
            true,
            [transferId, approve, note],
            ct
        );

    /// <summary>
    /// Sends an empty argument array and returns whatever count the gateway reports.
    /// </summary>
    public Task<int> SweepAsync(CancellationToken ct = default) => _gw.CallAsync<int>("OwnerTransferService.SweepAsync", false, [], ct);
}
