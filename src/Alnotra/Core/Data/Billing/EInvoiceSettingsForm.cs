/*
 * Holds e-invoicing settings as a flat mutable form: an on switch, two optional amounts, endpoint
 * base and paths, and client and user credentials as nullable strings.
 */
namespace Alnotra.Core.Data.Billing;

public sealed class EInvoiceSettingsForm
{
    public bool Enabled { get; set; }
    public decimal? Threshold { get; set; }
    public decimal? Turnover { get; set; }
    public string? Provider { get; set; }
    public string? BaseUrl { get; set; }
    public string? AuthPath { get; set; }
    public string? GeneratePath { get; set; }
    public string? CancelPath { get; set; }
    public string? ClientId { get; set; }
    public string? Username { get; set; }
    public string? ClientSecret { get; set; }
    public string? Password { get; set; }
}
