using Microsoft.AspNetCore.Http;
using Alnotra.Console.Security;

namespace Alnotra.Console.OpsApp.Modules;

/// <summary>A workspace this user may claim.</summary>
public sealed record WorkspaceLink(string Name, string Product, string Url);

/// <summary>The signed-in user as the ops pages render them.</summary>
public sealed record ConsoleSession(
    Guid UserId, string Name, string? Phone, string? Email,
    IReadOnlyList<OrgChoice> Organisations, Guid? OrganisationId, string? Role, string? RoleName,
    Guid? PartnerId, string IdentityUrl, string PublicSiteUrl, string Environment);

/// <summary>Where signup stands — the page reconstructs its wizard from this, so reloading
/// mid-flow lands on the right step rather than back at the beginning.</summary>
public sealed record SignupStep(Alnotra.Console.Services.StepResult Result, Alnotra.Console.Services.SignupDraft Draft);

/// <summary>What <c>/signup/create</c> hands back once the Identity organisation exists.</summary>
public sealed record SignupCreated(Alnotra.Console.Services.OnboardingResponse Created,
    int Step, Alnotra.Console.Services.StepResult Result, Alnotra.Console.Services.SignupDraft Draft);
