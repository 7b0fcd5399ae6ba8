using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Alnotra.Core.Data.EndUsers;

/// <summary>Firebase project holding one product's credentials. One per product.</summary>
public class EndUserPushApp
{
    public int Id { get; set; }
    public short ProductId { get; set; }
    public string AppId { get; set; } = null!;
    public string Name { get; set; } = null!;
    public string FirebaseProjectId { get; set; } = null!;
    public string ServiceAccountJsonEncrypted { get; set; } = null!;
    /// <summary>
    /// Platform is plain text that defaults to "Android" when built in code. Values are not checked
    /// against a fixed list here.
    /// </summary>
    public string Platform { get; set; } = "Android";

    /// <summary>Ceiling on push sends from this app, per minute. 0 = no ceiling.</summary>
    public int RateLimitPerMinute { get; set; }

    public bool IsActive { get; set; }
    /// <summary>
    /// CreatedAtUtc is UTC. UpdatedAtUtc and LastTestAtUtc are nullable and read the same way.
    /// </summary>
    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public DateTime? LastTestAtUtc { get; set; }
    public string? LastTestResult { get; set; }
}
