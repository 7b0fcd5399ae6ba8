using Alnotra.Messaging.Contracts;

namespace Alnotra.Console.Services;

/// <summary>One event and the channels configured for it</summary>
public sealed record ConsoleEventRow(
    string EventCode,
    string Category,
    IReadOnlyList<TenantEventChannelDto> Channels);

/// <summary>Communication settings and related data for one workspace</summary>
public sealed record ConsoleMessageSettings(
    MessagingWorkspace Workspace,
    TenantCommunicationSettingsDto Settings,
    IReadOnlyList<ConsoleEventRow> Events,
    TenantGatewayDto Gateway,
    MyCommunicationEntitlementDto Entitlement,
    MessageSpendReportDto Spend,
    CommunicationCreditDto Credit,
    IReadOnlyList<SuppressedAddressDto> OptOuts);
