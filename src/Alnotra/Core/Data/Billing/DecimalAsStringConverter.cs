using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// A decimal written as a JSON string ("12.50") so that no reader on the way turns it into a
/// double and loses the paise. Reading takes either a string or a plain number; the text is read
/// with the invariant culture, so "12.50" is twelve and a half on every server.
/// </summary>
public sealed class DecimalAsStringConverter : JsonConverter<decimal>
{
    public override decimal Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Number) return reader.GetDecimal();
        // A string that is not a number fails the whole read rather than becoming 0.
        var s = reader.GetString();
        return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var d)
            ? d
            : throw new JsonException($"'{s}' is not a decimal.");
    }

    public override void Write(Utf8JsonWriter writer, decimal value, JsonSerializerOptions options)
        => writer.WriteStringValue(value.ToString(CultureInfo.InvariantCulture));
}
