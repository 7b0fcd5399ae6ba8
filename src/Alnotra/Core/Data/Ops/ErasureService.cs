using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Ops;

/// <summary>What erasure changed, line by line - recorded in the Erasure Certificate's event and returned to the admin.</summary>
public sealed record ErasureLine(string What, int Rows, string Action);

/// <summary>Each tenant still to be erased: its product, when it asked, whether it has been confirmed product-done, what it was sent with.</summary>
public sealed record ErasureTaskRow(long Id, Guid TenantId, string? Tenant, string Product,
    DateTime RequestedAtUtc, DateTime? ConfirmedAtUtc, string? Note);

/// <summary>The consolidated outcome of an erasure: certificate number + the exact rows erased + how many product delete tasks were recorded.</summary>
public sealed record ErasureOutcome(string CertificateNumber, IReadOnlyList<ErasureLine> Lines, int ProductTasks);

/// <summary>Cross-product erasure: reads the per-product delete tasks recorded for an erasure.</summary>
public sealed class ErasureService
{
    /// <summary>
    /// These two strings are public so other code can match on them. Editing a value changes it for
    /// every reference.
    /// </summary>
    public const string EventType = "privacy.erasure_requested";
    public const string CertificateOwnerType = "ErasureCertificate";
    // What a person closed their own account under: the audit events keep this name, not theirs.
    public const string ErasedName = "Erased person";
    /// <summary>
    /// TasksAsync reaches the gateway as "ErasureService.TasksAsync" with writes: false. Renaming
    /// the class or method changes that operation name.
    /// </summary>
    private readonly IOpsGateway _gw;
    public ErasureService(IOpsGateway gw) { _gw = gw; }

    /// <summary>The tasks for an erasure, with the requested / confirmed lifecycle and the sent_payload note.</summary>
    public Task<IReadOnlyList<ErasureTaskRow>> TasksAsync(Guid requestId, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<ErasureTaskRow>>(nameof(ErasureService) + "." + nameof(TasksAsync),
               false, args: new object[] { requestId }, ct);

}
