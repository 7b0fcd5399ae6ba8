using System;
namespace Alnotra.Core.Data.Lifecycle
{
    /// <summary>Resolved context for a provision-prefill token: the case's captured business/contact data plus the product it should prefill.</summary>
    public sealed record LeadPrefill(Guid CaseId, string Token, string ContactName, string Phone, string Email, string BusinessName, short? ProductId, Guid? PartnerId)
    {
    }
}
