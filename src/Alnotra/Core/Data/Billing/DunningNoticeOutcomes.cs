using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Billing;

/// <summary>
/// The entity name is a stored string, so keep it stable once records exist.
/// </summary>
public static class DunningNoticeOutcomes
{
    /// <summary>
    /// The name of the <c>DunningNotice</c> ledger entity.
    /// </summary>
    public const string EntityName = "DunningNotice";
}
