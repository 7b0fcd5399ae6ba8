namespace Alnotra.Core.Data.Practices;

/// <summary>
/// The practice's account with Alnotra.
/// </summary>
public sealed class PracticeBillingService
{
    /// <summary>How many days an invoice may stand unpaid before it counts as overdue.</summary>
    public const int OverdueDays = 30;

    /// <summary>Charge lines carried on one invoice.</summary>
    public const int LinesPerInvoice = 50;
}
