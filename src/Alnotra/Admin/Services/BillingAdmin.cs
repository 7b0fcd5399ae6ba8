using System.Globalization;
using Alnotra.Core.Common.Enums;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>What the billing workspace of /admin needs, and nothing else. DATA-ONLY.</summary>
public sealed class BillingAdmin(IOpsGateway gw)
{
    /// <summary>The pipeline's counts for the billing workspace.</summary>
    public Task<(int Unpaid, int Behind, int Disputed, int Escalated)> PipelineAsync(CancellationToken ct)
        => gw.CallAsync<(int Unpaid, int Behind, int Disputed, int Escalated)>(nameof(BillingAdmin)+"."+nameof(PipelineAsync), false, [], ct);

    /// <summary>The plan ids with their labels, for the filter dropdown.</summary>
    public Task<IReadOnlyList<(int PlanId,string Label)>> PlansAsync(CancellationToken ct)
        => gw.CallAsync<IReadOnlyList<(int PlanId,string Label)>>(nameof(BillingAdmin)+"."+nameof(PlansAsync), false, [], ct);

    /// <summary>Revenue over thirty days, seven days and today, and how many invoices are overdue.</summary>
    public Task<(decimal ThirtyDay,decimal SevenDay,decimal Today,int Overdue)> RevenueAsync(CancellationToken ct)
        => gw.CallAsync<(decimal ThirtyDay,decimal SevenDay,decimal Today,int Overdue)>(nameof(BillingAdmin)+"."+nameof(RevenueAsync), false, [], ct);

    /// <summary>One page of subscriptions matching the filter.</summary>
    public Task<Paged<SubscriptionListRow>> SubscriptionsAsync(SubscriptionFilter f, CancellationToken ct)
        => gw.CallAsync<Paged<SubscriptionListRow>>(nameof(BillingAdmin)+"."+nameof(SubscriptionsAsync), false, [f], ct);

    /// <summary>
    ///     Builds the subscription filter from the query string. Every filter is a parsed number or a defined
    ///     status; anything else is ignored.
    /// </summary>
    public static SubscriptionFilter FromQuery(Microsoft.AspNetCore.Http.IQueryCollection q)=>new(
        short.TryParse(Qs(q,"product"),CultureInfo.InvariantCulture,out var product)?product:null,
        int.TryParse(Qs(q,"plan"),CultureInfo.InvariantCulture,out var plan)?plan:null,
        Enum.TryParse<SubscriptionStatus>(Qs(q,"status"),true,out var status)&&Enum.IsDefined(status)?status:null,
        int.TryParse(Qs(q,"renew"),CultureInfo.InvariantCulture,out var renew)&&renew is > 0 and <= 366?renew:null,
        Qs(q,"q"),
        Qs(q,"cancelling")=="1",
        int.TryParse(Qs(q,"page"),CultureInfo.InvariantCulture,out var page)?page:1,
        50);

    /// <summary>
    /// A missing key or a whitespace-only value gives null, so FromQuery falls back to its default
    /// for that filter. A repeated key comes back joined by commas, so "plan=1&amp;plan=2" reads as
    /// "1,2", fails to parse and leaves the plan filter unset.
    /// </summary>
    internal static string? Qs(Microsoft.AspNetCore.Http.IQueryCollection q,string k)=>q.TryGetValue(k,out var v)&&!string.IsNullOrWhiteSpace(v)?v.ToString():null;
}
