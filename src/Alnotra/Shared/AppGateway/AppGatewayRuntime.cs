/*
 * Defines a numbered enumeration of binding kinds and a static holder of constant authentication
 * scheme and policy name strings.
 */
using System.Linq.Expressions;
using System.Security.Claims;
using Alnotra.Shared.AppGateway;
using Microsoft.Extensions.Primitives;

namespace Alnotra.Shared.AppGateway;

/// <summary>
/// Members start at 1, so default(AppBind), which is 0, matches no named member.
/// </summary>
public enum AppBind
{
    Actor = 1,
    ActorUserId = 2,
    ActorRole = 3,
    ActorName = 4,
    OrganisationId = 5,
    PartnerId = 6,
    HttpContext = 7,
    User = 8,
    CancellationToken = 9,
    Service = 10
}

public static class AppGatewayHosting
{
    public const string AuthenticateScheme = "alnotra.app.authenticate";
    public const string ChallengeScheme = "alnotra.app.challenge";
    public const string ForbidScheme = "alnotra.app.forbid";
    public const string BearerPolicy = "alnotra.app.bearer";
}
