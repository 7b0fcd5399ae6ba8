namespace Alnotra.Core.Data.Billing;

/// <summary>Template names for autopay notices: a pre-debit notice before a renewal and a
/// mandate that is about to expire.</summary>
public static class AutopayNoticeTemplates
{
    public const string Upcoming = "AutopayUpcoming";
    public const string MandateExpiring = "AutopayMandateExpiring";
}

/// <summary>
/// Kind names drop the Autopay prefix the template names carry; the two are separate strings.
/// </summary>
public static class AutopayNoticeKinds
{
    public const string PreDebit = "PreDebit";
    public const string MandateExpiring = "MandateExpiring";
}
