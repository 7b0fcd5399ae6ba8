using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// Release notes, read and written through <see cref="IOpsGateway"/>.
/// </summary>
public sealed class ReleaseNoteService
{
    /// <summary>
    /// Arguments go to the gateway by position in an object array, so reordering a method's
    /// parameters changes what the gateway receives. SaveAsync sends a null id to create.
    /// </summary>
    private readonly IOpsGateway _gw;
    public ReleaseNoteService(IOpsGateway gw) => _gw = gw;

    /// <summary>Every note for the <paramref name="productIds"/> given; <paramref name="publishedOnly"/> hides
    /// drafts. Capped at <paramref name="take"/>.</summary>
    public Task<IReadOnlyList<ReleaseNoteView>> ListAsync(
        IReadOnlyCollection<short> productIds, bool publishedOnly, int take = 20, CancellationToken ct = default) =>
        _gw.CallAsync<IReadOnlyList<ReleaseNoteView>>("ReleaseNoteService.ListAsync", false, new object[] { productIds, publishedOnly, take }, ct);

    /// <summary>Create when <paramref name="id"/> is null, otherwise update.</summary>
    public Task<Result<ReleaseNote>> SaveAsync(
        int? id, short productId, string version, string title, string body, bool publish, CancellationToken ct = default) =>
        _gw.CallAsync<Result<ReleaseNote>>("ReleaseNoteService.SaveAsync", true, new object[] { id, productId, version, title, body, publish }, ct);
}
