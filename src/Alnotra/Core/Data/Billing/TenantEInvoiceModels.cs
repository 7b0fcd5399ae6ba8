/*
 * Holds the input for creating or updating a tenant's GST e-invoice connector, plus a view record
 * that carries no client secret or password and only reports whether each is set.
 */
namespace Alnotra.Core.Data.Billing;

/// <summary>Create/update a GST e-invoice connector for a taxpayer tenant.</summary>
public sealed record TenantEInvoiceAccountInput
{
    public string? Gstin { get; init; }
    /// <summary>
    /// Defaults to "Gsp" when the caller leaves it out.
    /// </summary>
    public string Provider { get; init; } = "Gsp";
    public string? BaseUrl { get; init; }
    public string? AuthPath { get; init; }
    public string? GeneratePath { get; init; }
    public string? CancelPath { get; init; }
    public string? ClientId { get; init; }
    /// <summary>
    /// The view record reports this value only as HasClientSecret.
    /// </summary>
    public string? ClientSecret { get; init; }
    public string? Username { get; init; }
    /// <summary>
    /// The view record reports this value only as HasPassword.
    /// </summary>
    public string? Password { get; init; }
    /// <summary>
    /// Defaults to true, so a new connector starts active unless the caller sets it false.
    /// </summary>
    public bool IsActive { get; init; } = true;
}

/// <summary>Projection with secrets stripped — never expose the ciphertext or client secret.</summary>
public sealed record TenantEInvoiceAccountView(
    Guid Id, Guid? TenantId, short? ProductId, string? Gstin, string Provider, string? BaseUrl,
    string? AuthPath, string? GeneratePath, string? CancelPath, string? ClientId, string? Username,
    bool HasClientSecret, bool HasPassword, bool IsActive, DateTime CreatedAtUtc, DateTime? UpdatedAtUtc);
