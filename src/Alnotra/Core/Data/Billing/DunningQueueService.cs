using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public sealed class DunningQueueService
{
	private static readonly InvoiceStatus[] Open = [InvoiceStatus.Issued, InvoiceStatus.PartiallyPaid, InvoiceStatus.Overdue];

	/// <summary>
	/// Plain-language label for a billing step — "Day +7: suspend / read-only". The
	/// policy's integer offsets are the brainpower tax on install maintainers; this resolves
	/// them against the due date for anyone who did not write the numbers.
	/// </summary>
	public static string StepText(short days, DunningAction action)
	{
		// Examples: -3 gives "3 day(s) before due", 0 gives "Due day", 7 gives "Day +7".
		var when = days == 0 ? "Due day" : days < 0 ? $"{-days} day(s) before due" : $"Day +{days}";
		var what = action switch
		{
			DunningAction.Remind => "reminder",
			DunningAction.FinalNotice => "final notice",
			DunningAction.Suspend => "suspend / read-only",
			DunningAction.Cancel => "cancel",
			DunningAction.Review => "staff review",
			_ => action.ToString()
		};
		return when + ": " + what;
	}

	/// <summary>
	/// Returns the latest of due, today and pausedUntil, so the result is never before today.
	/// </summary>
	private static DateOnly Later(DateOnly due, DateOnly? pausedUntil, DateOnly today)
	{
		var earliest = due < today ? today : due;
		return pausedUntil is { } p && p > earliest ? p : earliest;
	}
}
