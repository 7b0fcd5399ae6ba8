using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// How an <b>External</b> submission is transported.
/// </summary>
public static class EInvoiceProviders
{
    /// <summary>
    /// Simulated and Gsp are the only transports this class defines.
    /// </summary>
    public const string Simulated = "Simulated";
    public const string Gsp = "Gsp";
}
