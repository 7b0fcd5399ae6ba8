/*
 * Checks that Result, Result<T> and Error survive a System.Text.Json round trip with web defaults,
 * keeping success, value, error code and kind. Also checks that the IST helpers shift UTC by five
 * and a half hours and format the shifted time.
 */
using System.Text.Json;
using Alnotra.Core.Common.Results;
using Alnotra.Core.Common.Time;

namespace Alnotra.Tests.CoreCommon;

public class ResultsAndTimeTests
{
    private sealed record Lead(Guid Id, string Name);

    /// <summary>
    /// Relies on implicit conversions from both Error and Lead to Result&lt;Lead&gt;.
    /// </summary>
    private static Result<Lead> Add(string name) =>
        name.Length == 0 ? Error.Validation("lead.name", "Enter the lead's name.") : new Lead(Guid.NewGuid(), name);

    private static T RoundTrip<T>(T value) =>
        JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, JsonSerializerOptions.Web), JsonSerializerOptions.Web)!;

    [Fact]
    public void Results_cross_the_gateway_as_json()
    {
        Result<Lead> ok = RoundTrip(Add("Asha Traders"));
        Assert.True(ok.IsSuccess);
        Assert.Equal("Asha Traders", ok.Value!.Name);

        Result<Lead> failed = RoundTrip(Add(""));
        Assert.False(failed.IsSuccess);
        Assert.Null(failed.Value);
        // Error compares by value, so a freshly built error with the same code and message equals
        // the deserialised one.
        Assert.Equal(Error.Validation("lead.name", "Enter the lead's name."), failed.Error);
        Assert.Equal(ErrorKind.Validation, failed.Error.Kind);

        Assert.True(RoundTrip(Result.Success()).IsSuccess);
        // A bare Error also converts to the non-generic Result, which round-trips with its code
        // intact.
        Result plain = RoundTrip<Result>(Error.Validation("pin.zip", "That is not a valid .zip file."));
        Assert.Equal("pin.zip", plain.Error?.Code);
    }

    [Fact]
    public void Ist_is_utc_plus_five_thirty()
    {
        var utc = new DateTime(2025, 3, 31, 18, 40, 0, DateTimeKind.Utc);
        // 18:40 plus 5:30 is 24:10, which rolls over to 00:10 on the following day.
        Assert.Equal(new DateTime(2025, 4, 1, 0, 10, 0), Ist.FromUtc(utc));   // already the next day in India
        Assert.Equal("01 Apr 2025, 00:10 IST", Ist.Format(utc));
    }
}
