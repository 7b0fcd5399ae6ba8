/*
 * Forwards partner KYC work (document upload, verification, a decertify request and its decision,
 * and three lookups) to an ops gateway as single calls. Each call is named "PartnerKycService."
 * plus the method name and carries its arguments as an array. The class holds only the gateway,
 * checks no argument itself and needs no call order. Two partner statement records follow.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Approvals;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Partners;

public sealed class PartnerKycService
{
    public const string PartnerSubject = "Partner";

    private readonly IOpsGateway _gw;
    public PartnerKycService(IOpsGateway gw) { _gw = gw; }

    /// <summary>
    /// The call name comes from nameof, so renaming a method changes the string the gateway
    /// receives. The second argument is true here and in the next three calls, and false in
    /// DocumentsAsync, PendingDecertifyAsync and SummaryAsync.
    /// </summary>
    public Task<Result<PartnerDocument>> UploadAsync(
        Guid partnerId, PartnerDocumentType type, Guid fileId, string number, Guid by,
        CancellationToken ct = default)
        => _gw.CallAsync<Result<PartnerDocument>>($"PartnerKycService.{nameof(UploadAsync)}", true,
            [partnerId, type, fileId, number], ct);

    public Task<Result<PartnerDocument>> VerifyAsync(
        Guid partnerId, Guid documentId, bool approve, string? note, Guid staffUserId,
        CancellationToken ct = default)
        => _gw.CallAsync<Result<PartnerDocument>>($"PartnerKycService.{nameof(VerifyAsync)}", true,
            [partnerId, documentId, approve, note], ct);

    // Two-human. First human opens; second human (≠ actor) decides; reject
    // drops, approve executes.
    public Task<Result<GateOutcome>> DecertifyAsync(
        Guid partnerId, string? reason, Guid staffUserId, CancellationToken ct = default)
        => _gw.CallAsync<Result<GateOutcome>>($"PartnerKycService.{nameof(DecertifyAsync)}", true,
            [partnerId, reason], ct);

    /// <summary>
    /// Addressed by requestId rather than partnerId, so the caller needs the id of the opened
    /// request.
    /// </summary>
    public Task<Result> DecideDecertifyAsync(
        Guid requestId, Guid staffUserId, bool approve, string? note,
        CancellationToken ct = default)
        => _gw.CallAsync<Result>($"PartnerKycService.{nameof(DecideDecertifyAsync)}", true,
            [requestId, approve, note], ct);

    public Task<IReadOnlyList<PartnerDocumentRow>> DocumentsAsync(Guid partnerId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PartnerDocumentRow>>($"PartnerKycService.{nameof(DocumentsAsync)}",
            false, [partnerId], ct);

    /// <summary>
    /// The nullable result lets a partner with no open decertify request come back as null rather
    /// than as an error.
    /// </summary>
    public Task<ApprovalRow?> PendingDecertifyAsync(Guid partnerId, CancellationToken ct = default)
        => _gw.CallAsync<ApprovalRow?>($"PartnerKycService.{nameof(PendingDecertifyAsync)}", false, [partnerId], ct);

    public Task<KycSummary> SummaryAsync(Guid partnerId, CancellationToken ct = default)
        => _gw.CallAsync<KycSummary>($"PartnerKycService.{nameof(SummaryAsync)}", false, [partnerId], ct);

    // Pure presentation here so the portal/admin templates pass a label,
    // not a business rule.
    public static string TypeName(PartnerDocumentType t) => t switch
    {
        PartnerDocumentType.Pan             => "PAN card",
        PartnerDocumentType.GstCertificate  => "GST certificate",
        PartnerDocumentType.CancelledCheque => "Cancelled cheque",
        PartnerDocumentType.Agreement       => "Signed partner agreement",
        _ => t.ToString(),
    };
}

/// <summary>
/// Base, Rate and Amount are carried as given; nothing here derives Amount from the other two.
/// </summary>
public sealed record StatementLine(
    DateTime AccruedAtUtc,
    CommissionKind Kind,
    string Invoice, string Customer, string Product,
    decimal Base, decimal Rate, decimal Amount,
    CommissionStatus Status, string Note);

/// <summary>
/// PaidOn and Utr are nullable, so a payout can be listed before it has a payment date or
/// reference.
/// </summary>
public sealed record StatementPayout(
    DateOnly From, DateOnly To,
    decimal Gross, decimal Gst, decimal Tds, decimal Net,
    PayoutStatus Status, DateOnly? PaidOn, string? Utr);
