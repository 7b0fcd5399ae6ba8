namespace Alnotra.Core.Data.Entities;

// One TDS payment (challan 281) we've made to the government for a quarter —
// the organisation's own payment, later grouped statement by statement for the
// 27Q filing. Carries only the TDS component amounts: income-tax TDS is made
// up of those six heads, and the total is their sum, never describing how the
// money then divides between statements or partners.
//
// The populated lines are carried at the component-mapping level of detail,
// NOT split further per withholding section — only the 194H applies today
// (see TdsChallanLine). Records can be backdated but not future-dated.
public class TdsChallan
{
    public Guid Id { get; set; }
    public short FinancialYear { get; set; }           // start year, e.g. 2025 for FY 2025-26
    /// <summary>
    /// An Indian financial year starts in April, so quarter 4 falls in the calendar year after
    /// FinancialYear.
    /// </summary>
    public byte Quarter { get; set; }                  // 1..4
    public string Section { get; set; } = "194H";      // NOT NULL DEFAULT '194H'
    public string? BsrCode { get; set; }
    public string MinorHead { get; set; } = "200";     // NOT NULL DEFAULT '200'
    public string? ChallanSerial { get; set; }
    public DateOnly DepositedOn { get; set; }
    public decimal Tax { get; set; }
    public decimal Surcharge { get; set; }
    public decimal Cess { get; set; }
    public decimal Interest { get; set; }
    public decimal Fee { get; set; }                   // Sec 234E late-filing fee
    /// <summary>
    /// The last of the six heads that Total adds up. For example, 10,000 tax + 400 cess + 150
    /// interest + 200 fee gives a Total of 10,750.
    /// </summary>
    public decimal Others { get; set; }
    public string? Note { get; set; }

    public DateTime CreatedAtUtc { get; set; }
    public Guid? CreatedBy { get; set; }
    public DateTime? UpdatedAtUtc { get; set; }
    public Guid? UpdatedBy { get; set; }
    public byte[]? RowVer { get; set; }

    // Tax + Surcharge + Cess + Interest + Fee + Others. Derived, not stored —
    // the engine computes it for downstream use (allocation against statements).
    public decimal Total => Tax + Surcharge + Cess + Interest + Fee + Others;
}
