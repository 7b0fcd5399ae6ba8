/*
 * Exposes only a template-name constant, with no state or methods.
 */
namespace Alnotra.Core.Data.Billing;

public sealed class InvoiceIssueNoticeService
{
    /// <summary>The transactional template.</summary>
    public const string Template = "InvoiceIssued";
}
