namespace Alnotra.Messaging.Entities;

/// <summary>
/// A file uploaded to support a notification mapping. The provider holds the reference.
/// </summary>
public class ProviderMediaAsset
{
    public int ProviderMediaAssetId { get; set; }
    public Guid? TenantId { get; set; }
    /// <summary>
    /// MediaId is the identifier this account's provider returned, so it is read together with this
    /// account.
    /// </summary>
    public int ProviderAccountId { get; set; }
    public string? FileName { get; set; }
    public string? MimeType { get; set; }
    public long SizeBytes { get; set; }

    /// <summary>The identifier the provider returned.</summary>
    public string? MediaId { get; set; }

    public string? MediaHandle { get; set; }
    public DateTime UploadedAtUtc { get; set; }
    public Guid? UploadedByUserId { get; set; }
    public ProviderAccount ProviderAccount { get; set; } = null!;
}
