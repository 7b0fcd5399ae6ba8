/*
 * Turns a saved MFA policy change into the message the owner sees, using Words to phrase the
 * chosen level; a lowered policy gets a warning about unprotected accounts instead of a prompt
 * count.
 */
namespace Alnotra.Shared.Account;

public sealed class MemberSecurity {
  /// <summary>What the owner is told after saving — and, when the policy was LOWERED, that doing so left accounts unprotected.</summary>
  public static string Saved(Core.Data.Tenancy.MfaPolicyChange change, Core.Data.Entities.MfaRequirement level) {
    if (!change.Lowered) {
      // When nobody is newly asked the suffix is empty, so no sentence is added; with three people
      // newly asked it reads " 3 person(s) set up an authenticator at their next sign-in."
      var prompted = change.NewlyAsked.Count > 0 ? $" {change.NewlyAsked.Count} person(s) set up an authenticator at their next sign-in." : "";
      return $"Saved: {Words(level)}.{prompted}";
    }
    return $"Saved: {Words(level)}. {change.Unprotected.Count} account(s) now sign in with a password alone; your owners and admins were told.";
  }

  /// <summary>
  /// Any requirement value not named in an arm falls to the last arm and reads as everyone with
  /// access.
  /// </summary>
  public static string Words(Core.Data.Entities.MfaRequirement level) => level switch {
    Core.Data.Entities.MfaRequirement.None => "nobody is made to (switched off)",
    Core.Data.Entities.MfaRequirement.Owners => "owners only",
    Core.Data.Entities.MfaRequirement.PowerHolders => "owners and people with powerful permissions",
    Core.Data.Entities.MfaRequirement.OwnersAndAdmins => "owners, admins and people with powerful permissions",
    _ => "everyone with access"
  };
}
