namespace Alnotra.Core.Common.Enums;

// As in Enums.cs: byte-backed, explicit numbers, and the number is the code.

/// <summary>
/// Who an announcement is for.
/// </summary>
public enum AnnouncementAudienceKind : byte
{
    Workspaces = 1,
    Partners = 2,
    Everyone = 3,
}

/// <summary>
/// Where an announcement stands.
/// </summary>
public enum AnnouncementStatus : byte
{
    Published = 1,
}

/// <summary>
/// The lenses of the case list.
/// </summary>
public enum CaseView : byte
{
    All = 1,
}

/// <summary>
/// Where a feature entitlement comes from.
/// </summary>
public enum EntitlementSource : byte
{
}

/// <summary>
/// How a tier commission rule changes a rate: AddPoints adds to it, Replace stands instead of it.
/// </summary>
public enum TierCommissionMode : byte
{
    AddPoints = 1,
    Replace = 2,
}

/// <summary>
/// Where a partner payout batch stands.
/// </summary>
public enum PayoutBatchStatus : byte
{
    Draft = 1,
}

/// <summary>
/// The kind of a plan-change request.
/// </summary>
public enum PlanChangeKind : byte
{
}

/// <summary>
/// How long a tenant's feature override lasts.
/// </summary>
public enum TenantOverrideKind : byte
{
    Temporary = 1,
}
