using System.Security.Cryptography;
using System.Text;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Common.Time;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Plans;

/// <summary>Entitlements and feature flags, evaluated in one place. Pure — no IO.</summary>
public sealed class EntitlementService
{
    /// <summary>The IST month a UTC instant falls in, as YYYYMM.</summary>
    public static int PeriodKey(DateTime utc)
    {
        var ist = Ist.FromUtc(utc);
        // Year times 100 plus month, so month 3 gives a key ending in 03 and keys order by
        // calendar as plain integers.
        return ist.Year * 100 + ist.Month;
    }

    /// <summary>
    /// A stable 0–99 bucket for percentage rollouts: hashing the flag key with the
    /// tenant gives each tenant a fixed draw between 0 and 99, so raising the
    /// rollout only ever adds tenants and never flaps one back off.
    /// </summary>
    public static int Bucket(string flagKey, Guid tenantId)
    {
        // The flag key is lowercased and the tenant formatted without hyphens; changing either
        // format reshuffles every tenant's bucket.
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(flagKey.ToLowerInvariant() + ":" + tenantId.ToString("N")));
        // With RolloutPercent 25, buckets 0–24 are on. A null rollout counts as 0, so no tenant is
        // on.
        return (int)(BitConverter.ToUInt32(hash, 0) % 100);
    }

    /// <summary>Decides a flag for a tenant from its mode, rollout, and targeting list.</summary>
    public static bool Evaluate(FeatureFlag flag, Guid tenantId, bool targeted) =>
        flag.Mode switch
        {
            FlagMode.Off => false,
            FlagMode.OnForAll => true,
            FlagMode.SelectedTenants => targeted,
            FlagMode.Percentage => Bucket(flag.FlagKey, tenantId) < (flag.RolloutPercent ?? 0),
            _ => false,
        };
}
