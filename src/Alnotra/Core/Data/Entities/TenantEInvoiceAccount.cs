/*
 * Entity for an e-invoice provider account per GSTIN, optionally scoped to a tenant and product,
 * holding the base URL, credentials and the paths for auth, generate and cancel calls.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class TenantEInvoiceAccount
    {
        public Guid Id { get; set; }
        public Guid? TenantId { get; set; }
        public string Gstin { get; set; } = default!;

        /// <summary>
        /// Defaults to "Simulated", the same default as TenantEInvoice.Provider.
        /// </summary>
        public string Provider { get; set; } = "Simulated";
        public string? BaseUrl { get; set; }
        public string? ClientId { get; set; }
        public string? ClientSecretSealed { get; set; }
        public string? Username { get; set; }
        public string? PasswordSealed { get; set; }

        /// <summary>
        /// Each path starts from a fixed default and can be overridden per account.
        /// </summary>
        public string AuthPath { get; set; } = "/auth";
        public string GeneratePath { get; set; } = "/einvoice/generate";
        public string CancelPath { get; set; } = "/einvoice/cancel";

        public bool IsActive { get; set; } = true;
        public DateTime CreatedAtUtc { get; set; }
        public DateTime? UpdatedAtUtc { get; set; }
        public Guid? UpdatedBy { get; set; }
        public short? ProductId { get; set; }

    }
}
