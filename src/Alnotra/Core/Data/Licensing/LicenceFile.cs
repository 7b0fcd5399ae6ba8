using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Licensing;

/// <summary>
/// The platform-operator entitlement file.
/// </summary>
public static class LicenceFile
{
    /// <summary>Format tag.</summary>
    public const string Format = "alnotra-licence/1";

    /// <summary>The product code of geo attendance.</summary>
    public const string GeoAttendanceProduct = "geo-attendance";

    /// <summary>The statement that is signed.</summary>
    public sealed record Grant(
        Guid LicenceId,
        string Product,
        string Plan,
        string TenantCode,
        string TenantName,
        IReadOnlyList<string> ClientCodes,
        DateTime IssuedAtUtc,
        DateTime ValidFromUtc,
        DateTime ValidToUtc,
        int GraceDays,
        long Serial,
        IReadOnlyDictionary<string, int> Limits,
        IReadOnlyList<string> Features,
        IReadOnlyDictionary<string, string> Settings,
        JsonNode Profile);
}
