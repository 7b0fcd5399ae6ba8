/*
 * Forwards each data-request operation to the operations gateway under a fixed name. Each method
 * packs its arguments into an object array in a set order and returns the gateway's typed result
 * as it comes back. The remote handler must therefore accept that same name, argument order and
 * type.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Content;

/// <summary>
/// Overdue is a field stored on the row; this record does not compute it from DueAtUtc.
/// </summary>
public sealed record DataRequestRow(
    Guid Id, string Token, DataRequestType Type, DataRequestStatus Status,
    string? Organisation, string? Workspace, string Subject, string? Details,
    DateTime CreatedAtUtc, DateTime DueAtUtc, DateTime? CompletedAtUtc,
    string? Resolution, bool Overdue);

/// <summary>
/// Data rights and deletion requests, served through the operations gateway.
/// A request is due <see cref="DueDays"/> days after it was raised.
/// </summary>
public sealed class PrivacyService(IOpsGateway gw)
{
    /// <summary>
    /// Nothing in this class applies this value; the due date arrives from the gateway in DueAtUtc.
    /// </summary>
    public const int DueDays = 30;

    /// <summary>
    /// A null organisationId or status is sent through as null; what that means is decided by the
    /// remote handler.
    /// </summary>
    public Task<IReadOnlyList<DataRequestRow>> ListAsync(
        Guid? organisationId, DataRequestStatus? status, bool openOnly, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<DataRequestRow>>("PrivacyService.ListAsync", false,
            new object?[] { organisationId, status, openOnly }, ct);

    /// <summary>Record a status and a resolution.</summary>
    public Task<Result<DataRequest>> UpdateAsync(Guid id, DataRequestStatus status, string? resolution,
        Guid? by, CancellationToken ct = default)
        => gw.CallAsync<Result<DataRequest>>("PrivacyService.UpdateAsync", true,
            new object?[] { id, status, resolution }, ct);

    /// <summary>
    /// The gateway flag is true here and in UpdateAsync, and false in the list and retention reads.
    /// </summary>
    public Task<Result<DataRequest>> RaiseAsync(DataRequestType type, Guid? organisationId, Guid? tenantId,
        Guid? subjectUserId, string? details, Guid? by, CancellationToken ct = default)
        => gw.CallAsync<Result<DataRequest>>("PrivacyService.RaiseAsync", true,
            new object?[] { type, organisationId, tenantId, subjectUserId, details }, ct);

    /// <summary>
    /// This call takes no arguments, so it sends an empty array rather than null.
    /// </summary>
    public Task<IReadOnlyList<RetentionPolicy>> RetentionAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<RetentionPolicy>>("PrivacyService.RetentionAsync", false,
            Array.Empty<object?>(), ct);
}
