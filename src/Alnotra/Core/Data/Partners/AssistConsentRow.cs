namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Partner assist consent row - one organisation's granted assist consent
/// for a partner, with the partner and organisation names resolved.
/// </summary>
public sealed record AssistConsentRow(Guid Id, Guid PartnerId, string Partner, Guid OrganisationId, string Organisation, DateTime GrantedAtUtc, DateTime ExpiresAtUtc, bool AllowWrite, DateTime? RevokedAtUtc, string? Note)
{
    /// <summary>
    /// Active only while unrevoked and before expiry; at exactly ExpiresAtUtc the consent already
    /// counts as expired.
    /// </summary>
    public bool IsActive(DateTime nowUtc) => RevokedAtUtc is null && ExpiresAtUtc > nowUtc;
}
