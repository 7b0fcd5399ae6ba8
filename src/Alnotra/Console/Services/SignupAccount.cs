using System;
using System.Collections.Generic;

namespace Alnotra.Console.Services;

/// <summary>
/// What the console signup inspects for an account: the identity, the
/// name, the phone, the email, the organisations the account owns, and
/// whether the email is confirmed.
/// </summary>
public sealed record SignupAccount(
    Guid UserId, string FullName, string Phone, string Email,
    IReadOnlyList<(Guid Id, string Name)> OwnedOrganisations,
    bool EmailConfirmed = false);

/// <summary>
/// A step's outcome: continue on success, or the inline per-field
/// errors, with an optional message.
/// </summary>
public sealed record StepResult(
    bool Ok, Dictionary<string, string> Errors, string? Message = null);
