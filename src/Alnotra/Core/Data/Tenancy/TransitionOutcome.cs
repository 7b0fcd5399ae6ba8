namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Common.Enums;

/// The ledger row a gated transition wrote.
public sealed record TransitionOutcome(TenantStatus? From, TenantStatus To, string EventType);
