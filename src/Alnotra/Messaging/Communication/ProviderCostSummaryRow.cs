namespace Alnotra.Messaging.Communication;

/// <summary>
/// Per-(channel, provider_code) rollup for the provider COST screen.
/// Renewals only produce cost prices where <c>Channel = 'WhatsApp'</c>;
/// other channels may surface with zero messages until their engines ship.
/// Channel is the master <c>channel.code</c>, not an enum.
///
/// Counts:
///   Messages         — outbox messages on this channel attributed to this provider
///   Units            — denormalized unit count (now: total segments across all messages;
///                      formerly: recount via send_segment.segment_count)
///   Cost             — SUM(segment.unit_cost * segment.unit_count) on priced WhatsApp rows
///   Unpriced         — outbox rows on WhatsApp that never stamped a unit_cost
///   Reported         — outbox rows with end_user_bill_ind = 1
///   PaidByWorkspace  — outbox rows with end_user_bill_ind = 0
/// </summary>
public sealed record ProviderCostSummaryRow(
    string  Channel,           // master channel.code, e.g. 'WhatsApp'
    string  ProviderCode,
    int     Messages,
    int     Units,
    decimal Cost,
    int     Unpriced,
    int     Reported,
    int     PaidByWorkspace);
