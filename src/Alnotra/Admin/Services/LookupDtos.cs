using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>一行组织(列表/选择用)。<see cref="Products"/> 是代客产品 → 套件码列表(如 ["arms","invoice"]),前端转友好标签。</summary>
public sealed record OrgRow(
    Guid Id,
    string Code,
    string LegalName,
    string? TradeName,
    string? City,
    IReadOnlyList<string> Products,
    string? OwnerPhone,
    OrganisationStatus Status,
    DateTime CreatedAtUtc);

/// <summary>
/// 一行工作区,带「谁的工作区/开通得怎样」上下文(运营视角)。<see cref="ActivationScore"/> 完成度上收运营；
/// <see cref="OrganisationLegalName"/>/<see cref="Health"/>/<see cref="HealthScore"/> Level-2 高级视图(可空,老 Blazor 不填)；
/// <see cref="Partner"/> 归属代理商(可空,暂无数据源)。
/// </summary>
public sealed record TenantRow(
    Guid Id,
    string DisplayName,
    string Slug,
    string Product,
    Guid OrganisationId,
    string Organisation,
    TenantStatus Status,
    DateTime? TrialEndsAtUtc,
    DateTime CreatedAtUtc,
    int? ActivationScore = null,
    string? OrganisationLegalName = null,
    TenantHealthState? Health = null,
    int? HealthScore = null,
    string? Partner = null);

/// <summary>一个人 + 他在某公司的角色(工作区-人员 / 员工目录 共用)。</summary>
public sealed record MemberRow(
    Guid UserId,
    string? FullName,
    string Phone,
    string? Email,
    string Role,
    bool IsOwner,
    MembershipStatus Status,
    string Scope,
    DateTime? LastLoginAtUtc);
