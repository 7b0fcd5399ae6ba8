using System;
using System.Collections.Generic;

namespace Alnotra.Admin.Services;

/// <summary>
/// Provider row (default + named) with display-only fields. Key material
/// is not included; only whether a key is set.
/// </summary>
public sealed record ProviderRow(
    int Id,
    string Provider,
    string DisplayName,
    Guid? TenantId,
    string Owner,
    string SenderId,
    string WabaNumber,
    bool HasKey,
    bool IsActive,
    DateTime? SuspendedAt,
    string SuspendedReason,
    DateTime? LastVerifiedAt,
    // Optional product binding, so list views can group/display by product.
    short? ProductId = null);

/// <summary>SMTP setting row. The password is not included either.</summary>
public sealed record SmtpRow(
    string Kind,
    string Host,
    string FromAddress,
    string FromDisplayName,
    bool IsEnabled,
    bool HasPassword,
    DateTime? LastVerifiedAtUtc,
    string LastVerifyError);

/// <summary>Single response shape: provider rows + email rows in one DTO.</summary>
public sealed record ProvidersView(
    IReadOnlyList<ProviderRow> Providers,
    IReadOnlyList<SmtpRow> Email);

/// <summary>One pricing row for the cost table. Cost is decimal-as-string.</summary>
public sealed record ProviderCostForm(
    string Provider,
    string Account,
    string Channel,
    string Category,
    string UnitKind,
    string Cost,
    string From,
    string Note);
