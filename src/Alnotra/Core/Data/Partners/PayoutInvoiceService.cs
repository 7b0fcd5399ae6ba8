/*
 * Defines records for payouts lacking a current approved invoice and for a monthly ITC summary,
 * plus a service whose operations all delegate to a gateway. Each call passes an operation-name
 * string, a boolean flag, an argument array and the cancellation token. The instance methods share
 * the injected gateway, while the static MissingAsync goes through OpsGateway.Current instead.
 * UploadAsync, VerifyAsync and ClaimItcAsync return Result-wrapped values; the reads and ItcAsync
 * return plain values.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Partners;

#region MissingInvoice
/// <summary>A payout with no current approved invoice. Latest = the current row's state
/// or null when no row exists at all.</summary>
public sealed record MissingInvoice(Guid PayoutId, Guid PartnerId, string Partner, decimal Gross, decimal Gst, PayoutInvoiceStatus? Latest);
#endregion

#region ItcSummary
/// <summary>ITC period summary for a month, with claimed and unclaimed totals.</summary>
public sealed record ItcSummary(string Month, IReadOnlyList<PayoutInvoiceRow> Invoices, decimal Taxable, decimal Cgst, decimal Sgst, decimal Igst, decimal Claimed, decimal Unclaimed);
#endregion

/// <summary>Invoice + ITC service. Every method forwards through OpsGateway — see IOpsGateway.</summary>
public sealed class PayoutInvoiceService
{
    #region Settings
    public const string RequiredKey = "partners.gst.invoiceRequired";
    #endregion

    /// <summary>
    /// Gateway behind every instance method, assigned once in the constructor; the class keeps no
    /// other state.
    /// </summary>
    readonly IOpsGateway _gw;
    public PayoutInvoiceService(IOpsGateway gw) { _gw = gw; }

    #region Read
    /// <summary>
    /// Being static, this calls OpsGateway.Current rather than the injected gateway, and only
    /// batchId goes into the argument array.
    /// </summary>
    public static Task<IReadOnlyList<MissingInvoice>> MissingAsync(object db, Guid batchId, CancellationToken ct)
        => OpsGateway.Current.CallAsync<IReadOnlyList<MissingInvoice>>("PayoutInvoiceService.MissingAsync", false, new object[] { batchId }, ct);
    /// <summary>
    /// All four filters are sent positionally, nulls included.
    /// </summary>
    public Task<IReadOnlyList<PayoutInvoiceRow>> ListAsync(Guid? partnerId = null, Guid? payoutId = null, Guid? batchId = null, PayoutInvoiceStatus? status = null, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<PayoutInvoiceRow>>("PayoutInvoiceService.ListAsync", false, new object?[] { partnerId, payoutId, batchId, status }, ct);
    #endregion

    #region Write
    /// <summary>
    /// The flag is true here and in VerifyAsync, false elsewhere; arguments travel as partnerId,
    /// payoutId, fileId, number, date.
    /// </summary>
    public Task<Result<PayoutInvoice>> UploadAsync(Guid partnerId, Guid payoutId, Guid fileId, string number, DateOnly? date, Guid by, CancellationToken ct = default)
        => _gw.CallAsync<Result<PayoutInvoice>>("PayoutInvoiceService.UploadAsync", true, new object?[] { partnerId, payoutId, fileId, number, date }, ct);
    public Task<Result<PayoutInvoice>> VerifyAsync(Guid invoiceId, bool approve, string? note, Guid staffUserId, CancellationToken ct = default)
        => _gw.CallAsync<Result<PayoutInvoice>>("PayoutInvoiceService.VerifyAsync", true, new object?[] { invoiceId, approve, note }, ct);
    /// <summary>
    /// The id collection and period are forwarded without checks here.
    /// </summary>
    public Task<Result<int>> ClaimItcAsync(IReadOnlyCollection<Guid> invoiceIds, string period, Guid staffUserId, CancellationToken ct = default)
        => _gw.CallAsync<Result<int>>("PayoutInvoiceService.ClaimItcAsync", false, new object?[] { invoiceIds, period }, ct);
    /// <summary>
    /// The month string is passed unchanged.
    /// </summary>
    public Task<ItcSummary> ItcAsync(string month, CancellationToken ct = default)
        => _gw.CallAsync<ItcSummary>("PayoutInvoiceService.ItcAsync", false, new object?[] { month }, ct);
    #endregion
}
