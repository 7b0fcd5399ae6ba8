/*
 * Checks that typed service proxies turn each method call into one gateway call and decode the
 * reply. Each gateway call carries the operation name, a command flag and the arguments serialized
 * as a JSON array. The JSON reply is decoded into the method's return type. A recording fake
 * gateway stands in for the wire: it stores what it was sent and deserializes a fixed reply with
 * the same shared serializer options, so both directions go through real JSON.
 */
using System.Text.Json;
using Alnotra.Core.Data.Ops;
using Alnotra.Messaging.Communication;
using Alnotra.Messaging.Contracts;
using Alnotra.Ops.Contracts;
using Alnotra.Shared.AppGateway;

namespace Alnotra.Tests.Contracts;

public class GatewayProxyTests
{
    /// <summary>Records each call and answers with a JSON reply, as the wire would carry it.</summary>
    private sealed class RecordingGateway(string replyJson) : IOpsGateway
    {
        public List<(string Name, bool Command, string Args)> Calls { get; } = [];

        public Task<T?> CallAsync<T>(string name, bool command, object?[]? args, CancellationToken ct = default)
        {
            // Arguments are stored as their JSON text, so assertions compare exactly what would be
            // sent, including property casing and null slots.
            Calls.Add((name, command, JsonSerializer.Serialize(args, AppJson.Options)));
            return Task.FromResult(JsonSerializer.Deserialize<T>(replyJson, AppJson.Options));
        }

        /// <summary>
        /// Calls without a result go through the same path, so they are recorded too; the decoded
        /// object is discarded.
        /// </summary>
        public Task RunAsync(string name, bool command, object?[]? args, CancellationToken ct = default) =>
            CallAsync<object>(name, command, args, ct);
    }

    [Fact]
    public async Task A_typed_proxy_sends_name_flag_and_arguments_and_decodes_the_reply()
    {
        var listing = new RecordingGateway("""[{"suppressedAddressId":9,"channel":"SMS","addressMasked":"98•••10","recordedAtUtc":"2025-01-02T03:04:05Z","reason":"STOP","sourceInboundMessageId":null}]""");
        var rows = await new CommunicationConsoleService(listing).ListSuppressedAddressesAsync(default);

        // A query with no arguments is sent as an empty array, with the command flag false.
        Assert.Equal(("CommunicationConsoleService.ListSuppressedAddressesAsync", false, "[]"), listing.Calls.Single());
        var row = Assert.Single(rows);
        // The reply's camelCase properties and UTC timestamp map back onto the record's positional
        // fields, and the null message id stays null.
        Assert.Equal(new SuppressedAddressDto(9, "SMS", "98•••10", new DateTime(2025, 1, 2, 3, 4, 5, DateTimeKind.Utc), "STOP", null), row);

        var resume = new RecordingGateway("42");
        var id = await new CommunicationConsoleService(resume).ResumeAddressAsync(new ResumeAddressRequest(9, "Asked again"), Guid.NewGuid(), default);

        Assert.Equal(42, id);
        // A write is flagged as a command, and only the request object appears in the arguments;
        // the identifier also passed to the proxy is not part of the array.
        Assert.Equal(("CommunicationConsoleService.ResumeAddressAsync", true, """[{"suppressedAddressId":9,"reason":"Asked again"}]"""), resume.Calls.Single());

        // One organisation's SLA months name the organisation they are for.
        var organisationId = Guid.Parse("0c000000-0000-4000-8000-000000000001");
        var months = new RecordingGateway("[]");
        // Positions the caller skipped are still sent, filled with the values the proxy method
        // supplies, here 12 and null between the organisation id and the month.
        await new TenantSlaService(months).MonthsAsync(organisationId, onlyMonth: "2025-01");
        Assert.Equal(("TenantSlaService.MonthsAsync", false, $"""["{organisationId}",12,null,"2025-01"]"""), months.Calls.Single());
    }
}
