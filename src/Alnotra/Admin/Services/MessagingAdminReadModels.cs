/*
 * Immutable records that bundle messaging data for admin pages: provider costs with rates, a
 * 30-day summary and lookup lists, and delivery problems with a monitor snapshot, per-workspace
 * rows and failed messages.
 */
using Alnotra.Messaging.Communication;
using Alnotra.Messaging.Contracts;

namespace Alnotra.Admin.Services;
public sealed record ProviderAccountOption(int Id, string Name, string ProviderCode, string Level);
public sealed record ProviderCostsView(
  IReadOnlyList<ProviderCostRateDto> Rates,
  IReadOnlyList<ProviderCostSummaryRow> Last30Days,
  IReadOnlyList<ProviderAccountOption> Accounts,
  IReadOnlyList<string> Channels,
  IReadOnlyList<string> Categories,
  IReadOnlyList<string> UnitKinds);
/// <summary>
/// The recipient is held only in masked form, and Error may be null.
/// </summary>
public sealed record FailedMessageRow(
  long Id,
  Guid TenantId,
  string Workspace,
  string Channel,
  string RecipientMasked,
  string Status,
  string? Error,
  DateTime QueuedAt);
public sealed record DeliveryProblemsView(
  CommunicationMonitorDto Monitor,
  IReadOnlyList<TenantDeliveryDto> Workspaces,
  IReadOnlyList<FailedMessageRow> Failed);
