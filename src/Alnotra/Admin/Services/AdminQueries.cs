/*
 * Serves the admin console's reads. Each instance method forwards its arguments to the ops gateway
 * as an object array, keyed by the string "AdminQueries." plus its own name with the flag false,
 * and returns the gateway's typed result unchanged. Two static members need no gateway:
 * MaskAddress hides most of a mobile number or e-mail address for display, and the fields hold the
 * statuses counted as failed and the platform system user's id.
 */
using Alnotra.Core.Common.Validation;
using Alnotra.Ops.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>The admin console's read layer.</summary>
public sealed class AdminQueries(IOpsGateway gw)
{
    public Task<DashboardView> DashboardAsync(CancellationToken ct = default)
        => gw.CallAsync<DashboardView>(nameof(AdminQueries) + "." + nameof(DashboardAsync), false, [], ct);

    public Task<IReadOnlyList<MemberRow>> MembersAsync(Guid organisationId, Guid? tenantId, CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<MemberRow>>(nameof(AdminQueries) + "." + nameof(MembersAsync), false, [organisationId, tenantId], ct);

    public Task<OrgDetail> OrganisationAsync(Guid id, CancellationToken ct = default)
        => gw.CallAsync<OrgDetail>(nameof(AdminQueries) + "." + nameof(OrganisationAsync), false, [id], ct);

    public Task<Paged<OrgRow>> OrganisationsAsync(OrgQuery q, CancellationToken ct = default)
        => gw.CallAsync<Paged<OrgRow>>(nameof(AdminQueries) + "." + nameof(OrganisationsAsync), false, [q], ct);

    public Task<ProductDetail> ProductAsync(short id, CancellationToken ct = default)
        => gw.CallAsync<ProductDetail>(nameof(AdminQueries) + "." + nameof(ProductAsync), false, [id], ct);

    public Task<IReadOnlyList<ProductRow>> ProductsAsync(CancellationToken ct = default)
        => gw.CallAsync<IReadOnlyList<ProductRow>>(nameof(AdminQueries) + "." + nameof(ProductsAsync), false, [], ct);

    public Task<TenantHeader> TenantAsync(Guid id, CancellationToken ct = default)
        => gw.CallAsync<TenantHeader>(nameof(AdminQueries) + "." + nameof(TenantAsync), false, [id], ct);

    public Task<Paged<MessageRow>> TenantMessagesAsync(Guid tenantId, int page = 1, int pageSize = 25, string? status = null, CancellationToken ct = default)
        => gw.CallAsync<Paged<MessageRow>>(nameof(AdminQueries) + "." + nameof(TenantMessagesAsync), false, [tenantId, page, pageSize, status], ct);

    public Task<Paged<TenantRow>> TenantsAsync(TenantQuery q, CancellationToken ct = default)
        => gw.CallAsync<Paged<TenantRow>>(nameof(AdminQueries) + "." + nameof(TenantsAsync), false, [q], ct);

    public Task<UserDetail> UserAsync(Guid id, CancellationToken ct = default)
        => gw.CallAsync<UserDetail>(nameof(AdminQueries) + "." + nameof(UserAsync), false, [id], ct);

    public Task<Paged<UserRow>> UsersAsync(UserQuery q, CancellationToken ct = default)
        => gw.CallAsync<Paged<UserRow>>(nameof(AdminQueries) + "." + nameof(UsersAsync), false, [q], ct);

    /// <summary>Masks a mobile number or an e-mail address for display.</summary>
    public static string MaskAddress(string address)
    {
        // The input is tried as a mobile number first, with "+91" passed to Normalise as the
        // default prefix; only when that yields null is it handled as an e-mail address.
        var mobile = MobileNumber.Normalise(address, "+91");
        if (mobile != null)
            return MobileNumber.Mask(mobile);
        var at = address.IndexOf('@', StringComparison.Ordinal);
        // at is -1 when there is no '@', 0 when '@' leads, and 1 when the local part is a single
        // character; each of these cases masks the whole address.
        if (at <= 1)
            return "•••";
        return address[0] + new string('•', Math.Min(6, at - 1)) + address[at..];
    }

    /// <summary>The message statuses that count as failed.</summary>
    public static readonly string[] FailedStatuses = ["Failed", "Abandoned"];

    /// <summary>The platform's own system user.</summary>
    public static readonly Guid PlatformSystemUser = new("F0A51500-0000-4000-8000-000000000001");
}
