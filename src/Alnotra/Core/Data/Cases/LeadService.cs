/*
 * Front end for the sales-lead pipeline. Each instance method forwards to the ops gateway by
 * operation name and positional arguments, passing true as the second argument for conversion and
 * stage changes and false for lookups. The static members stay local: Stages lists the open
 * pipeline steps in order, and StageName relabels statuses per lead kind, falling back to the
 * onboarding names.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data.Entities;
using Alnotra.Ops.Contracts;

namespace Alnotra.Core.Data.Cases;

/// <summary>The sales-lead pipeline, over the unified Case table. Anything interesting creates a lead — a contact form, a campaign signup, a partner enquiry, a manual add. It is triaged → contacted → replied → qualified → won/lost. On Won it is CONVERTED, once, into an organisation.</summary>
public sealed class LeadService
{
    private readonly IOpsGateway _gw;

    /// <summary>
    /// Open stages in pipeline order, from New to Qualified; Won and Lost are not in the list.
    /// </summary>
    public static readonly CaseStatus[] Stages = { CaseStatus.New, CaseStatus.Triaged, CaseStatus.Contacted, CaseStatus.Replied, CaseStatus.Qualified };

    public LeadService(IOpsGateway gw)
    {
        _gw = gw;
    }

    /// <summary>
    /// Window bounds are sent as given; no conversion to UTC is done here.
    /// </summary>
    public Task<IReadOnlyList<LeadSiteKind>> BySiteAndKindAsync(DateTime fromUtc, DateTime toUtc, CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<LeadSiteKind>>("LeadService.BySiteAndKindAsync", false, new object?[]{ fromUtc, toUtc }, ct);

    /// <summary>
    /// Forwards the case id and organisation code as the conversion arguments.
    /// </summary>
    public Task<Result<CaseItem>> ConvertAsync(Guid caseId, string organisationCode, Guid? by, CancellationToken ct = default)
        => _gw.CallAsync<Result<CaseItem>>("LeadService.ConvertAsync", true, new object?[]{ caseId, organisationCode }, ct);

    public Task<IReadOnlyList<LeadKindOption>> KindOptionsAsync(CancellationToken ct = default)
        => _gw.CallAsync<IReadOnlyList<LeadKindOption>>("LeadService.KindOptionsAsync", false, Array.Empty<object?>(), ct);

    /// <summary>
    /// kind and site follow the token in the signature but are packed after assignee, so the array
    /// order differs from the parameter order.
    /// </summary>
    public Task<IReadOnlyList<LeadRow>> ListAsync(CaseStatus? stage, bool dueOnly, string? search, Guid? assignee = default, CancellationToken ct = default,
        string? kind = null, string? site = null)
        => _gw.CallAsync<IReadOnlyList<LeadRow>>("LeadService.ListAsync", false, new object?[]{ stage, dueOnly, search, assignee, kind, site }, ct);

    /// <summary>
    /// Sends the same window shape as BySiteAndKindAsync and returns one Pipeline summary.
    /// </summary>
    public Task<Pipeline> PipelineAsync(DateTime fromUtc, DateTime toUtc, CancellationToken ct = default)
        => _gw.CallAsync<Pipeline>("LeadService.PipelineAsync", false, new object?[]{ fromUtc, toUtc }, ct);

    /// <summary>
    /// Nulls for value and lostReason are forwarded as they are.
    /// </summary>
    public Task<Result<CaseItem>> SetStageAsync(Guid caseId, CaseStatus stage, decimal? value, LeadLostReason? lostReason, Guid? by, CancellationToken ct = default)
        => _gw.CallAsync<Result<CaseItem>>("LeadService.SetStageAsync", true, new object?[]{ caseId, stage, value, lostReason }, ct);

    /// <summary>Stage label per kind — a lead's stages are the onboarding pipeline's, which read differently per audience.</summary>
    public static string StageName(string kind, CaseStatus s) => kind switch
    {
        "partner" => s switch { CaseStatus.Contacted => "Contacted", CaseStatus.Replied => "Applied", CaseStatus.Won => "Approved", CaseStatus.Lost => "Rejected", _ => CaseService.StatusName(CaseType.Onboarding, s) },
        "vendor" => s switch { CaseStatus.Contacted => "Contacted", CaseStatus.Replied => "Shortlisted", CaseStatus.Won => "Onboarded", CaseStatus.Lost => "Not suitable", _ => CaseService.StatusName(CaseType.Onboarding, s) },
        "other" => s switch { CaseStatus.Contacted => "Replied", CaseStatus.Won => "Closed", CaseStatus.Lost => "Closed", _ => CaseService.StatusName(CaseType.Onboarding, s) },
        _ => CaseService.StatusName(CaseType.Onboarding, s),
    };
}
