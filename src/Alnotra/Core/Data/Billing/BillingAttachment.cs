namespace Alnotra.Core.Data.Billing;

/// <summary>An attachment for an outgoing billing e-mail — a name, a content type, and the bytes
/// themselves.</summary>
public sealed record BillingAttachment(string FileName, string ContentType, byte[] Content)
{
    /// <summary>
    /// Standard MIME type for PDF, in the form ContentType expects.
    /// </summary>
    public const string Pdf = "application/pdf";
}
