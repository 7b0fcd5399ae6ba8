/*
 * Holds two records for product roles: a view with people counts and an input carrying the
 * caller's fields.
 */
namespace Alnotra.Core.Data.Content;

public sealed record ProductRoleView(
    Guid Id, string Code, string Name, string? Description, bool IsActive,
    IReadOnlyList<string> Permissions, int People, int Customised, bool SeatFree = false, string? SeatFeature = null, bool MfaExempt = false);
/// <summary>
/// SeatFree and MfaExempt are nullable here, unlike the view's false defaults, so a caller can
/// leave them unset.
/// </summary>
public sealed record ProductRoleInput(
    string Code, string Name, string? Description, IReadOnlyList<string> Permissions, bool IsActive = true, bool? SeatFree = null, string? SeatFeature = null, bool? MfaExempt = null);
