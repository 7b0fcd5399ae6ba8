using Alnotra.Core.Data.Entities;


namespace Alnotra.Core.Data.Billing
{
    public sealed class AutopayService
    {
        /// <summary>
        /// Both are day counts; as public consts, their values are compiled into callers, so
        /// changing one means rebuilding those callers.
        /// </summary>
        public const int UpcomingNoticeDays = 3;
        public const int MandateExpiryNoticeDays = 14;

        /// <summary>Result of one automatic charge attempt: the attempt state (if any), whether the
        /// charge went through, and a description of what happened.</summary>
        public sealed record AutopayOutcome(AutopayAttemptStatus? State, bool Charged, string Detail);
    }
}
