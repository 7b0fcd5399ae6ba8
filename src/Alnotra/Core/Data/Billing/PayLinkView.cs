namespace Alnotra.Core.Data.Billing;

/// <summary>
/// Read-model view for <c>GetPayLinksQuery</c> — one outbound pay-link as
/// rendered to ops.
/// </summary>
/// <param name="Id">PK of the link.</param>
/// <param name="Source">
/// Origin token of the link.
/// </param>
/// <param name="CreatedAtUtc">When the link was minted.</param>
/// <param name="ExpiresAtUtc">When the link expires.</param>
/// <param name="UsedAtUtc">
/// First-use timestamp; null while still unused.
/// </param>
/// <param name="RevokedAtUtc">
/// Revocation timestamp; null while not revoked.
/// </param>
/// <param name="OpenCount">How many times the link was opened.</param>
/// <param name="LastOpenedAtUtc">
/// Most recent open; null while never opened.
/// </param>
public sealed record PayLinkView(
    Guid Id,
    string Source,
    DateTime CreatedAtUtc,
    DateTime ExpiresAtUtc,
    DateTime? UsedAtUtc,
    DateTime? RevokedAtUtc,
    int OpenCount,
    DateTime? LastOpenedAtUtc);
