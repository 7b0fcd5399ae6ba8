using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>The tally of what one dunning run did, step by step.</summary>
public sealed record DunningResult(
    int MarkedOverdue,
    int Reminders,
    int FinalNotices,
    int Suspended,
    int ReadOnly = 0,
    int Escalated = 0,
    int Cancelled = 0,
    int GraceSuspended = 0)
{ public int Total => MarkedOverdue + Reminders + FinalNotices + Suspended + ReadOnly + Escalated + Cancelled + GraceSuspended; }
