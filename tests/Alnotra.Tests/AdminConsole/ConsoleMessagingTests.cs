/*
 * Checks the exact bytes ConsoleMessaging.ReportsCsv writes for a messaging report. The output is
 * a workspace and date header, then the delivery and spend sections, each under a title line and
 * separated by a blank line.
 */
using System.Text;
using Alnotra.Console.Services;
using Alnotra.Messaging.Contracts;

namespace Alnotra.Tests.AdminConsole;

public class ConsoleMessagingTests
{
    [Fact]
    public void The_report_csv_has_every_section_with_invariant_amounts_and_quoted_text()
    {
        var day = new DateOnly(2025, 4, 2);
        // The workspace name holds a comma and quotes, and one event name starts with =, so
        // quoting and prefixing are both exercised.
        var report = new ConsoleMessageReports(
            new MessagingWorkspace(Guid.NewGuid(), "Spice Route, \"Indore\"", 7, "Pulse", "Asia/Kolkata"),
            new DateOnly(2025, 4, 1), new DateOnly(2025, 4, 30),
            new MessageDeliveryReportDto
            {
                ByChannel = [new("SMS", 10, 9, 8, 1, 0, 88.888m)],
                ByEvent = [new("=OtpSent", "SMS", 10, 9, 1, 0)],
                ByDay = [new(day, "OtpSent", "SMS", 10, 9, 8, 1, 0, 80m)],
            },
            new MessageSpendReportDto
            {
                OpeningBalance = 1234.567m, ToppedUp = 500m, Charged = 12.5m, Refunded = 0m, ClosingBalance = 1722.07m,
                ChargedMessages = 25, UnpricedMessages = 2,
                ByChannel = [new("SMS", "Transactional", 25, 30, 12.5m)],
                ByDay = [new(day, "SMS", 25, 30, 12.5m)],
            });

        var bytes = ConsoleMessaging.ReportsCsv(report);
        // The first byte is W, so the output starts with the text itself and carries no byte order
        // mark.
        Assert.Equal((byte)'W', bytes[0]);
        // Text cells are quoted with inner quotes doubled, and the =OtpSent cell gets a leading
        // apostrophe. Numbers and ISO dates stay unquoted, and amounts use two decimals with a
        // point: 88.888 becomes 88.89 and 1234.567 becomes 1234.57. Lines end in a bare LF.
        Assert.Equal(
            "Workspace,\"Spice Route, \"\"Indore\"\"\"\nFrom,2025-04-01\nTo,2025-04-30\n\n" +
            "Delivery by channel\nChannel,Messages,Sent,Delivered,Failed,In flight,Success %\n\"SMS\",10,9,8,1,0,88.89\n" +
            "\nDelivery by message\nMessage,Channel,Messages,Sent,Failed,In flight\n\"'=OtpSent\",\"SMS\",10,9,1,0\n" +
            "\nDelivery by day\nDay,Message,Channel,Messages,Sent,Delivered,Failed,In flight,Success %\n2025-04-02,\"OtpSent\",\"SMS\",10,9,8,1,0,80.00\n" +
            "\nSpend\nOpening balance,1234.57\nTopped up,500.00\nCharged,12.50\nRefunded,0.00\nClosing balance,1722.07\nCharged messages,25\nUnpriced messages,2\n" +
            "\nSpend by channel\nChannel,Category,Messages,Units,Amount\n\"SMS\",\"Transactional\",25,30,12.50\n" +
            "\nSpend by day\nDay,Channel,Messages,Units,Amount\n2025-04-02,\"SMS\",25,30,12.50\n",
            Encoding.UTF8.GetString(bytes));
    }
}
