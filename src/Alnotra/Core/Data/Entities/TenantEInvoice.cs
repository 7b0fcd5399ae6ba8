/*
 * Entity for one tenant's e-invoice document: its number, date, type and parties, the JSON
 * payload, and the submission state with attempt count, next attempt time, last error, the
 * returned IRN, acknowledgement and signed QR, plus cancellation details.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class TenantEInvoice
    {
        public Guid Id { get; set; }
        public Guid TenantId { get; set; }
        public short ProductId { get; set; }

        public Guid? AccountId { get; set; }

        public string? Reference { get; set; }

        /// <summary>
        /// The defaults describe a B2B document of type "INV"; DocumentNumber has no default and
        /// must be set.
        /// </summary>
        public string DocumentType { get; set; } = "INV";
        public string DocumentNumber { get; set; } = default!;
        public DateOnly DocumentDate { get; set; }

        public string? FinancialYear { get; set; }

        public string SupplyType { get; set; } = "B2B";

        public string? SupplierGstin { get; set; }
        public string? BuyerGstin { get; set; }
        public string? BuyerName { get; set; }

        public decimal TotalValue { get; set; }

        public string PayloadJson { get; set; } = default!;

        public EInvoiceStatus Status { get; set; }
        /// <summary>
        /// Provider defaults to "Simulated" while IsSimulated defaults to false; these are separate
        /// fields and this class does not keep them in step.
        /// </summary>
        public string Provider { get; set; } = "Simulated";
        public bool IsSimulated { get; set; }

        public int Attempts { get; set; }
        public DateTime? NextAttemptAtUtc { get; set; }
        public string? LastError { get; set; }

        public string? Irn { get; set; }
        public string? AckNo { get; set; }
        public DateTime? AckDateUtc { get; set; }
        public string? SignedQrCode { get; set; }

        public DateTime? GeneratedAtUtc { get; set; }
        public DateTime? CancelledAtUtc { get; set; }
        public string? CancelReasonCode { get; set; }
        public string? CancelRemark { get; set; }

        public DateTime CreatedAtUtc { get; set; }
        public DateTime? UpdatedAtUtc { get; set; }
    }
}
