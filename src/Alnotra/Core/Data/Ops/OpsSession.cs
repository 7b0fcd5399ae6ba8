// The rehearsal host's SIGN-IN shape, declared where the membrane can see it.
//
// The rehearsal host is an SPA's backend and may reference only this assembly, so
// even its sign-in returns a contracted shape.
namespace Alnotra.Core.Data.Ops;

/// <summary>
/// Who "you are" on the rehearsal host. A role here is a SCREEN CAPABILITY only.
/// Value equality, so a `when signedIn is null` is the signed-out case.
/// </summary>
public sealed record OpsSession(
    Guid UserId,
    string Email,
    string Username,
    Guid? OrganisationId,
    Guid? TenantId,
    Guid? SelectedTenantId,
    bool IsAdmin,
    bool IsOrgSuper);
