using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners {

    /// <summary>One deductee row — one partner payout in the quarter. Jargon maps to spec:
    /// PAN (permanent account number of the deductee), TDS (tax deducted at source),
    /// FY/Q (financial year and its quarter).</summary>
    public sealed record TdsDeductee(Guid PayoutId, Guid PartnerId, string Partner, string Code,
        string? Pan, bool PanValid, decimal Amount, decimal Tds, decimal Rate, DateOnly PaidOn, Guid? ChallanId);

    public sealed record TdsChallanRow(TdsChallan Challan, int Deductees, decimal Allocated);

    /// <summary>A quarter's TDS workings: the challans with what is allocated to them,
    /// the deductee rows and their problems.</summary>
    public sealed record TdsQuarter(short FinancialYear, byte Quarter, DateOnly From, DateOnly To, DateOnly DueOn,
        IReadOnlyList<TdsChallanRow> Challans, IReadOnlyList<TdsDeductee> Deductees, IReadOnlyList<string> Problems)
    {
        /// <summary>
        /// Zero when there are no deductees.
        /// </summary>
        public decimal TdsTotal => Deductees.Sum(d => d.Tds);
        /// <summary>
        /// Counts only rows with no linked challan; TdsTotal minus this is the linked share.
        /// </summary>
        public decimal Unallocated => Deductees.Where(d => d.ChallanId == null).Sum(d => d.Tds);
        /// <summary>
        /// Shows the end year as two digits, so FinancialYear 2024, Quarter 1 gives "FY 2024-25
        /// Q1", and 2099 becomes "2099-00".
        /// </summary>
        public string Label => $"FY {FinancialYear}-{(FinancialYear + 1) % 100:00} Q{Quarter}";
    }
}
