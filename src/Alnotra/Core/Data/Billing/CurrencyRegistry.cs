using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Billing;

/// <summary>The platform's currencies. INR is the books' base currency.</summary>
public static class CurrencyRegistry
{
    /// <summary>ISO 4217.</summary>
    public const string Base = "INR";
}
