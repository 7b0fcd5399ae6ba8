namespace Alnotra.Core.Data.Partners;

using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

/// <summary>
/// One batch row on the listing.
/// </summary>
/// <param name="Id">The batch id.</param>
/// <param name="Number">The batch number.</param>
/// <param name="From">The period start.</param>
/// <param name="To">The period end.</param>
/// <param name="Status">The batch status.</param>
/// <param name="Payouts">The payout count.</param>
/// <param name="Gross">The gross amount.</param>
/// <param name="Gst">The GST amount.</param>
/// <param name="Tds">The TDS amount.</param>
/// <param name="Net">The net amount.</param>
/// <param name="ApprovalRequestId">The linked approval, when awaiting or decided.</param>
/// <param name="CreatedAtUtc">When the batch was created.</param>
/// <param name="CreatedBy">The creating operator, when attributed.</param>
public sealed record BatchRow(
    Guid Id,
    string Number,
    DateOnly From,
    DateOnly To,
    PayoutBatchStatus Status,
    int Payouts,
    decimal Gross,
    decimal Gst,
    decimal Tds,
    decimal Net,
    Guid? ApprovalRequestId,
    DateTime CreatedAtUtc,
    Guid? CreatedBy);

/// <summary>
/// One payout line in a batch.
/// </summary>
/// <param name="Id">The payout id.</param>
/// <param name="PartnerId">The partner id.</param>
/// <param name="Partner">The partner display name.</param>
/// <param name="Code">The partner code, when assigned.</param>
/// <param name="Pan">The partner's PAN.</param>
/// <param name="BankLast4">The bank-account last four digits.</param>
/// <param name="Ifsc">The beneficiary IFSC.</param>
/// <param name="Gross">The gross amount.</param>
/// <param name="Gst">The GST amount.</param>
/// <param name="Tds">The TDS amount.</param>
/// <param name="TdsRate">The applied TDS rate.</param>
/// <param name="Net">The net amount.</param>
/// <param name="Status">The payout status.</param>
/// <param name="PaidOn">The value date, when paid.</param>
/// <param name="Utr">The UTR reference, when paid.</param>
public sealed record BatchPayout(
    Guid Id,
    Guid PartnerId,
    string Partner,
    string Code,
    string Pan,
    string BankLast4,
    string Ifsc,
    decimal Gross,
    decimal Gst,
    decimal Tds,
    decimal? TdsRate,
    decimal Net,
    PayoutStatus Status,
    DateOnly? PaidOn,
    string Utr);

/// <summary>
/// A batch with its payout lines.
/// </summary>
/// <param name="Batch">The batch row.</param>
/// <param name="Payouts">The batch's payout lines.</param>
/// <param name="Approval">The batch's linked approval row, when it has one.</param>
public sealed record BatchDetail(
    BatchRow Batch,
    IReadOnlyList<BatchPayout> Payouts,
    Alnotra.Core.Data.Approvals.ApprovalRow? Approval);
