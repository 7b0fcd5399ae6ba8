using System;

namespace Alnotra.Admin.Services;

/// <summary>One row of the send log as it renders — tenant, channel, recipient, template, status.</summary>
public sealed record LogRow(
    long Id, Guid TenantId, string Tenant, DateTime QueuedAtUtc,
    string Channel, string To, string Template, string Status,
    DateTime? SentAtUtc, string? Error, string? ProviderMessageId,
    string? Product = null);

/// <summary>Filters for the send log — every dimension is optional.</summary>
public sealed record LogFilter(
    Guid? TenantId = null, string? Channel = null, string? Status = null,
    string? Template = null, string? To = null, DateTime? FromUtc = null, DateTime? ToUtc = null,
    int Page = 1, int PageSize = 50, short? ProductId = null);
