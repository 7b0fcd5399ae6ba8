using Alnotra.Messaging.Contracts;

namespace Alnotra.Console.Services;

/// <summary>Delivery and spend over a window</summary>
public sealed record ConsoleMessageReports(
    MessagingWorkspace Workspace,
    DateOnly From,
    DateOnly To,
    MessageDeliveryReportDto Delivery,
    MessageSpendReportDto Spend);
