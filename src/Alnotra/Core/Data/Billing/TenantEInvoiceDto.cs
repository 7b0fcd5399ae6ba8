using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Billing
{
    /// <summary>
    /// Represents an individual line item on an e-Invoice.
    /// </summary>
    public sealed record TenantEInvoiceItem
    {
        /// <summary> Product or Service name (Plain English). </summary>
        public string Description { get; init; }
        /// <summary> True if Service (SAC), False if Goods (HSN). </summary>
        public bool IsService { get; init; }
        /// <summary> The 4, 6, or 8 digit NIC-compliant tax code. </summary>
        public string HsnCode { get; init; } = "";
        /// <summary> Number of units billed. </summary>
        public decimal Quantity { get; init; } = 1m;
        /// <summary> Unit of Measurement (e.g., 'INR' for lump sums/rents). </summary>
        public string Unit { get; init; }
        /// <summary> Price per unit before tax. </summary>
        public decimal UnitPrice { get; init; }
        /// <summary> Quantity multiplied by Unit Price. </summary>
        public decimal TotalAmount { get; init; }
        /// <summary> Any item-level discounts. Defaults to 0. </summary>
        public decimal Discount { get; init; }
        /// <summary> The taxable base value (TotalAmount - Discount). </summary>
        public decimal AssessableAmount { get; init; }
        /// <summary> The total percentage of GST applied (0.18m, 0.05m, etc.). </summary>
        public decimal GstRate { get; init; }
        /// <summary> The Integrated GST amount. </summary>
        public decimal IgstAmount { get; init; }
        /// <summary> The Central GST amount. </summary>
        public decimal CgstAmount { get; init; }
        /// <summary> The State GST amount. </summary>
        public decimal SgstAmount { get; init; }
        /// <summary> Sum of item-level cess and pass-through charges. </summary>
        public decimal CessAmount { get; init; }
        /// <summary> The final payable value (AssessableAmount + Taxes + Cess). </summary>
        public decimal TotalItemValue { get; init; }
    }

    /// <summary>
    /// Represents a complete GST-compliant e-Invoice or Debit Note ready for GSP submission.
    /// </summary>
    public sealed record TenantEInvoiceDocument
    {
        /// <summary> The internal Alnotra Booking ID (e.g., 'OAS-292856'). </summary>
        public string Reference { get; init; }
        /// <summary> Hardcoded as 'INV' for Alnotra invoices, or 'DBN' for Debit Notes. </summary>
        public string DocumentType { get; init; } = "INV";
        /// <summary> The sequential invoice string (e.g., 'INV/24-25/0014'). </summary>
        public string DocumentNumber { get; init; } = "";
        /// <summary> The date the invoice was generated. </summary>
        public DateOnly DocumentDate { get; init; }

        /// <summary> The logistical category: 'B2B', 'SEZWP', 'EXPWP'. </summary>
        public string SupplyType { get; init; }

        /// <summary> Overrides pro-forma estimates: 'B2BUnreg', 'B2BInter', 'GSTUnapplicable'. </summary>
        public string SupplyTreatment { get; init; }

        /// <summary> If true, flags the document for forward charge pending Supplementary GSTR-1 filing. </summary>
        public bool IsReverseCharge { get; init; }

        // ==========================================
        // PARTIES
        // ==========================================
        /// <summary> The network operator / license holder issuing the invoice. </summary>
        public TenantEInvoiceParty Seller { get; init; } = new() { Gstin = "" };

        /// <summary> The captive entity being billed. </summary>
        public TenantEInvoiceParty Buyer { get; init; } = new() { Gstin = "" };

        /// <summary> The 2-digit state code (e.g., '07'). Drives CGST/SGST/IGST logic. </summary>
        public string PlaceOfSupplyStateCode { get; init; }

        // ==========================================
        // LINE ITEMS
        // ==========================================
        /// <summary> The fiscal breakdown of the charges. </summary>
        public IReadOnlyList<TenantEInvoiceItem> Items { get; init; } = Array.Empty<TenantEInvoiceItem>();

        /// <summary> The taxable base of the entire invoice. </summary>
        public decimal AssessableValue { get; init; }
        /// <summary> Total Central GST across all items. </summary>
        public decimal CgstValue { get; init; }
        /// <summary> Total State GST across all items. </summary>
        public decimal SgstValue { get; init; }
        /// <summary> Total Integrated GST across all items. </summary>
        public decimal IgstValue { get; init; }
        /// <summary> Total Compensation Cess across all items. </summary>
        public decimal CessValue { get; init; }
        /// <summary> Global extra charges (shipping, insurance, etc.). </summary>
        public decimal OtherCharges { get; init; }
        /// <summary> The fractional rupee adjustment applied to the total. </summary>
        public decimal RoundOffAmount { get; init; }
        /// <summary> The absolute final number the captive buyer must pay. </summary>
        public decimal TotalInvoiceValue { get; init; }

        // ==========================================
        // EXPORT/SEZ SPECIFICS & DEBIT NOTES
        // ==========================================
        /// <summary> Required only for Debit Notes to link back to the original Tax Invoice. </summary>
        public string PrecedingDocumentNumber { get; init; }
        /// <summary> Required only for Debit Notes. </summary>
        public DateOnly? PrecedingDocumentDate { get; init; }
        /// <summary> Strictly 'USD' for export payloads. </summary>
        public string ExportCurrency { get; init; }
        /// <summary> Destination ISO code (e.g., 'AE', 'UK', 'SG'). </summary>
        public string ExportCountryCode { get; init; }
        /// <summary> Actual value billed in foreign currency, if applicable. </summary>
        public decimal? ForeignCurrencyValue { get; init; }
    }
}
