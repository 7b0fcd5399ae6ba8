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
        Converters = { new JsonStringEnumConverter(), new ReadOnlySetConverter() },
    };

    /// <summary>
    /// An <see cref="IReadOnlySet{T}"/> is written as a list and read back into a
    /// <see cref="HashSet{T}"/>, which System.Text.Json can't do from the interface alone.
    /// </summary>
    sealed class ReadOnlySetConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type type) =>
            type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IReadOnlySet<>);

        public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options) =>
            (JsonConverter)Activator.CreateInstance(typeof(Of<>).MakeGenericType(type.GetGenericArguments()))!;

        sealed class Of<T> : JsonConverter<IReadOnlySet<T>>
        {
            public override IReadOnlySet<T>? Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) =>
                JsonSerializer.Deserialize<HashSet<T>>(ref reader, options);

            public override void Write(Utf8JsonWriter writer, IReadOnlySet<T> value, JsonSerializerOptions options) =>
                JsonSerializer.Serialize<IEnumerable<T>>(writer, value, options);
        }
    }
}
