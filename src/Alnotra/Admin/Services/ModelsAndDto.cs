/*
 * Immutable records carry product data for the admin services: a ProductDetail bundles a product's
 * settings with lists of PermissionRow and ApiClientRow records.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

public sealed record ApiClientRow(
    Guid Id, string Name, string KeyPrefix, ApiClientType Type, string Scopes,
    DateTime? LastUsedAtUtc, DateTime? RevokedAtUtc, DateTime CreatedAtUtc);

/// <summary>
/// RequiresMfa defaults to false, so callers can omit it.
/// </summary>
public sealed record PermissionRow(string Code, string Name, string Group, bool IsActive, bool RequiresMfa = false);

/// <summary>
/// The trailing path, label and feature-code parameters default to null, so construction can stop
/// after ApiClients.
/// </summary>
public sealed record ProductDetail(
    short Id, string Code, string Name, string Domain, string AppBaseUrl, string? ProvisionWebhookUrl,
    string BrandColor, string SupportEmail, string? SupportPhone, bool IsActive, short SortOrder, int Tenants,
    IReadOnlyList<PermissionRow> Permissions, IReadOnlyList<ApiClientRow> ApiClients,
    string? WorkspaceOpenPath = null, string? StaffSupportPath = null,
    string? PartnerAreaPath = null, string? PartnerAreaLabel = null,
    string? UsersFeatureCode = null);
