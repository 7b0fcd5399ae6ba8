/*
 * Lists a tenant's TDS certificates and the invoices they can be recorded against, and uploads a
 * certificate file with its figures, all through the ops gateway. Only the offered financial years
 * are worked out locally, from today's date in Indian time.
 */
using Microsoft.AspNetCore.Http;
using Alnotra.Core.Common.Time;
using Alnotra.Ops.Contracts;
using CertificateRow = Alnotra.Core.Data.Billing.TdsCertificateRow;

namespace Alnotra.Console.Services;

/// <summary>The console's list and upload of TDS certificates, carried over
/// the ops gateway.</summary>
public sealed class ConsoleTdsCertificates(IOpsGateway gw)
{
    /// <summary>The financial years offered for upload, NEWEST FIRST.</summary>
    public IReadOnlyList<string> Years() { var today = DateOnly.FromDateTime(Ist.FromUtc(DateTime.UtcNow));
        // The financial year starts in April, so months 4 to 12 belong to the year that began this
        // calendar year and months 1 to 3 to the one that began last year.
        var start = today.Month >= 4 ? today.Year : today.Year - 1;
        // Builds four labels counting back, so start 2024 gives 2024-25, 2023-24, 2022-23,
        // 2021-22; the modulo with :00 keeps the end at two digits, so 2099 gives 2099-00.
        return Enumerable.Range(0, 4).Select(k => $"{start - k}-{(start - k + 1) % 100:00}").ToList(); }

    /// <summary>The invoices a certificate may be recorded against.</summary>
    public Task<IReadOnlyList<(Guid Id, string Number)>> InvoicesAsync(Guid organisationId, CancellationToken ct)
        => gw.CallAsync<IReadOnlyList<(Guid Id, string Number)>>("ConsoleTdsCertificates.InvoicesAsync", false, [], ct);

    /// <summary>The recorded certificates.</summary>
    public Task<IReadOnlyList<CertificateRow>> ListAsync(Guid organisationId, CancellationToken ct)
        => gw.CallAsync<IReadOnlyList<CertificateRow>>("ConsoleTdsCertificates.ListAsync", false, [], ct);

    /// <summary>Records one certificate — the file together with its figures.</summary>
    public Task<ActionResult> UploadAsync(ConsoleActor actor, IFormFile? file, Guid? invoiceId, string number, string tan, string year,
        string quarter, string section, string amount, CancellationToken ct)
        => gw.CallAsync<ActionResult>("ConsoleTdsCertificates.UploadAsync", true, [file!, invoiceId!, number!, tan!, year!, quarter!, section!, amount!], ct);

    /// <summary>Whether the signed-in user's role may upload — the same rule as
    /// <c>ConsoleBilling.CanChange</c>.</summary>
    public static bool CanUpload(string? role) => ConsoleBilling.CanChange(role);
}
