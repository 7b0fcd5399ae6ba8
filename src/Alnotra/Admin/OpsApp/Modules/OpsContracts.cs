using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using System.Collections.Generic;

namespace Alnotra.Admin.OpsApp.Modules;

/// <summary>
/// Lightweight reference to a <c>Partner</c>: id, name and status.
/// </summary>
public sealed record PartnerRef(
    System.Guid          Id,
    string               Name,
    PartnerStatus Status);

/// <summary>
/// Lightweight reference to a <c>PricingPlan</c> — only the fields the Plans
/// and Features pages actually display.
/// </summary>
public sealed record PlanRef(
    int    Id,
    short  ProductId,
    string Code,
    string Name,
    short  Tier,
    bool   IsActive,
    bool   IsLatest);

/// <summary>Lightweight <c>ProductFeature</c> reference.</summary>
public sealed record FeatureRef(
    int         Id,
    short       ProductId,
    string      Code,
    string      Name,
    FeatureType Type);

/// <summary>
/// Generic Code/Name pair, used for picklists.
/// </summary>
public sealed record NamedRef(string Code, string Name);

/// <summary>
/// Lightweight reference to an organisation: id, code, name and legal name.
/// </summary>
public sealed record OrgRef(
    System.Guid Id,
    string      Code,
    string      Name,
    string      LegalName);

/// <summary>
/// A newly registered Organisation: its id, Code, name, owner and the list of
/// newly-provisioned workspace codes.
/// </summary>
public sealed record OrgWithWorkspaces(
    System.Guid   Id,
    string        Code,
    string        Name,
    string        Owner,
    List<string>  Workspaces);

/// <summary>
/// Context for an erasure request: the request row, the data subject and the
/// organisation name.
/// </summary>
public sealed record ErasureHeader(
    Alnotra.Core.Data.Entities.DataRequest Request,
    string                                Subject,
    string                                Organisation);
