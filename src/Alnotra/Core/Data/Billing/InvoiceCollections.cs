using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The normalized debt picture for one invoice — everything the collections console renders
/// for a row or detail strip, already resolved so no UI site re-derives "what's the next step".
/// Produced by <see cref="InvoiceCollectionsService"/>.
/// </summary>
public sealed record InvoiceCollections(
    Invoice Invoice,
    IReadOnlyList<DunningNoticeView> Notices,
    IReadOnlyList<AutopayAttemptView> Attempts,
    IReadOnlyList<PayLinkView> Links,

    /// <summary>The single most useful next move, human-readable. Computed once, server side.</summary>
    string NextStep,

    /// <summary>When <see cref="NextStep"/> happens — the overdue date or next-attempt date.</summary>
    DateOnly? NextStepOn,

    /// <summary>Whether a dunning schedule exists for this invoice's product.</summary>
    bool DunningEnabled);
