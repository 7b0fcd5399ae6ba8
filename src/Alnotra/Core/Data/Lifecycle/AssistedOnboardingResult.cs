using System;
namespace Alnotra.Core.Data.Lifecycle
{
    /// <summary>Assisted onboarding: org + tenant + owner + optional invoice</summary>
    public sealed record AssistedOnboardingResult(Guid OrganisationId, string OrganisationCode, Guid TenantId, string Slug, Guid OwnerUserId, bool OwnerIsNew, bool InvitationSent, Guid? InvoiceId, string InvoiceNumber)
    {
    }
}
