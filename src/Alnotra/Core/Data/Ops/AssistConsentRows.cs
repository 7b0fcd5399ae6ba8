using System;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

/// <summary>One consent row as presented to the console.</summary>
public sealed record AssistConsentRow(
    Guid Id,
    Guid? TenantId,
    string Scope,
    bool AllowWrite,
    string? Note,
    string GrantedBy,
    DateTime GrantedAtUtc,
    DateTime ExpiresAtUtc,
    DateTime? RevokedAtUtc,
    bool Active,
    string? AssistScope = null);

/// <summary>Result of starting an assist session.</summary>
public sealed record AssistStartResult(ImpersonationSession Session, Guid? ApprovalId, string Message);
