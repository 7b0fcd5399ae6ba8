/*
 * Wraps bank-file operations as remote calls. Each method forwards to the injected gateway's
 * CallAsync with a "BankFileService.<method>" name, a boolean flag and an argument array, and
 * returns the gateway's task unchanged. Formats, settings and generated files are read and saved
 * only through that call, and no state is kept here.
 */
using System.Security.Cryptography; using System.Text;

using Alnotra.Core.Common.Results; using Alnotra.Core.Data.Entities; namespace Alnotra.Core.Data.Partners;

public sealed class BankFileService(Alnotra.Ops.Contracts.IOpsGateway gw)
{
    public Task<IReadOnlyList<BankFileFormat>> FormatsAsync(bool activeOnly,
        CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<BankFileFormat>>("BankFileService.FormatsAsync", false, [activeOnly], ct);

    /// <summary>
    /// The by parameter is accepted but is not placed in the argument array, so only the nine
    /// format values reach the gateway.
    /// </summary>
    public Task<Result<BankFileFormat>> SaveFormatAsync(string code, string name, string delimiter,
        bool hasHeader, string columnsJson, string dateFormat, string extension, bool active, short sortOrder, Guid by, CancellationToken ct = default) => gw.CallAsync<Result<BankFileFormat>>("BankFileService.SaveFormatAsync", true, [code, name, delimiter, hasHeader, columnsJson, dateFormat, extension, active, sortOrder], ct);

    public Task<BankFileSettings> SettingsAsync(CancellationToken ct = default) => gw.CallAsync<BankFileSettings>("BankFileService.SettingsAsync", true, [], ct);
    public Task<Result> SaveSettingsAsync(BankFileSettings s, Guid by, CancellationToken ct = default) => gw.CallAsync<Result>("BankFileService.SaveSettingsAsync", true, [s], ct);

    public Task<Result<BankFileRow>> GenerateAsync(Guid batchId, string formatCode,
        Guid staffUserId, CancellationToken ct = default) => gw.CallAsync<Result<BankFileRow>>("BankFileService.GenerateAsync", true, [batchId, formatCode], ct);

    public Task<IReadOnlyList<BankFileRow>> FilesAsync(Guid batchId,
        CancellationToken ct = default) => gw.CallAsync<IReadOnlyList<BankFileRow>>("BankFileService.FilesAsync", false, [batchId], ct);
}
