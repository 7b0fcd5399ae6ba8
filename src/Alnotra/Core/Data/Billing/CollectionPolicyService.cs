using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

public sealed class CollectionPolicyService
{
	/// <summary>1, 3, 7 days after due, notices from ₹10,000, 30-day grace.</summary>
	public static readonly EffectiveCollectionPolicy BuiltIn =
		new(ProductId: null, AutopayEnabled: true, RetryDays: [1, 3, 7], RefundApprovalAbove: 10_000m, PaymentLinkValidDays: 30, IsProductOverride: false);

	/// <summary>
	/// Parses a step schedule. Null on any malformed token, a non-increasing sequence, or an
	/// over-long result — callers treat null as corrupt.
	/// </summary>
	public static IReadOnlyList<int>? ParseDays(string? text)
	{
		if (string.IsNullOrWhiteSpace(text)) return [];
		var days = new List<int>();
		// Commas, semicolons and spaces can be mixed: "1; 3 7" gives [1, 3, 7].
		foreach (var tok in text.Split([',', ';', ' '], StringSplitOptions.RemoveEmptyEntries))
		{
			// Any token outside 1–60 rejects the whole schedule, not just that token.
			if (!int.TryParse(tok, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var d) || d < 1 || d > 60)
				return null;
			// Steps must rise strictly, so "3,3" or "7,3" gives null.
			if (days.Count > 0 && d <= days[^1]) return null;
			days.Add(d);
		}
		// A schedule may have at most six steps.
		return days.Count <= 6 ? days : null;
	}
}
