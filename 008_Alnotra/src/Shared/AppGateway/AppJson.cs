using System.Text.Json;
using System.Text.Json.Serialization;

namespace Alnotra.Shared.AppGateway;

/// <summary>
/// The one set of JSON options for gateway arguments and replies, so the app and the server read
/// what the other wrote. Fields are included because replies are value tuples as often as records.
/// </summary>
public static class AppJson
{
    public static JsonSerializerOptions Options { get; } = new(JsonSerializerDefaults.Web)
    {
        IncludeFields = true,
        Converters = { new JsonStringEnumConverter() },
    };
}
