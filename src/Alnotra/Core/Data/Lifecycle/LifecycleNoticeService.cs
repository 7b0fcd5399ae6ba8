using System.Linq;

namespace Alnotra.Core.Data.Lifecycle;

public sealed class LifecycleNoticeService
{
    public LifecycleNoticeService()
    {
    }


    /// <summary>The sweep's self-limit: sends stop after 3 days from the moment the flag went on.</summary>
    public const int CatchUpDays = 3;


}

/// <summary>What a catch-up run sent, per notice.</summary>
public sealed record NoticeRunResult(int TrialStarted, int TrialConverted, int PurchaseCompleted)
{
    /// <summary>
    /// Sum of the three per-notice counts. For example, 2 started, 1 converted and 4 purchases give
    /// 7.
    /// </summary>
    public int Total => TrialStarted + TrialConverted + PurchaseCompleted;
}
