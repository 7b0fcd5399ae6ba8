/*
 * Carries counters only, with no logic, so each increment is decided by whatever code writes the
 * row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.EndUsers;

/// <summary>
/// One product's end-user OTP and push counts for one day.
/// </summary>
public class EndUserUsageDaily
{
    public short ProductId { get; set; }
    /// <summary>
    /// Together with ProductId this picks out the row: one product, one day.
    /// </summary>
    public DateOnly Day { get; set; }
    public int OtpSent { get; set; }
    public int OtpVerified { get; set; }
    public int OtpFailed { get; set; }
    public int OtpRefused { get; set; }
    public int PushSent { get; set; }
    public int PushInvalid { get; set; }
    public int PushFailed { get; set; }
    /// <summary>
    /// Separate from Day, so it can mark the latest write within that day.
    /// </summary>
    public DateTime UpdatedAtUtc { get; set; }
}
