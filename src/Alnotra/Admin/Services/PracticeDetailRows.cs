using System;

namespace Alnotra.Admin.Services;

/// <summary>
/// One practice as listed in the admin console.
/// </summary>
public sealed record PracticeRow(
    Guid Id, string Code, string Name, string City, string Frn, string IcaiMembershipNo,
    string Pan, bool Verified, string Status, int Members, int ActiveEngagements,
    DateTime CreatedAtUtc);

/// <summary>
/// One plan in a product's catalog that a practice can be put on.
/// </summary>
public sealed record PracticePlanOption(
    short ProductId, string Product, int PlanId, string Code, string Name);

// ----- The subscription rows for one practice, with usage against the plan's limits.

public sealed record PracticePlanRow(
    string Product, string Plan, bool Assigned,
    int Clients, int? MaxClients, int Members, int? MaxMembers);
