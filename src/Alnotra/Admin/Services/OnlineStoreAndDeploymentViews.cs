using System;
using System.Collections.Generic;
using System.Linq;
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Plans;

namespace Alnotra.Admin.Services;

/// <summary>The whole Online store panel for one tenant. A view model, not an entity — built from
/// the capability seam, the add-on catalogue, and the Stores snapshot.</summary>
public sealed record OnlineStorePanel(
    CapabilityControl Control,
    string PlanName,
    bool SwitchOn,
    string SwitchSource,
    bool RolloutHeld,
    CapabilityHoldRow? ActiveHold,
    IReadOnlyList<CapabilityHoldRow> Holds,
    bool PlatformOff,
    string? PlatformNote,
    TenantStatus TenantStatus,
    bool ReadOnly,
    IReadOnlyList<ReportedStore> Stores,
    DateTime? StoresReportedAtUtc,
    IReadOnlyList<StoreFigure> Figures,
    IReadOnlyList<StoreAddOnView> AddOns,
    IReadOnlyDictionary<string, bool> Switches
);

/// <summary>The admin form behind create/edit. One record, not the row and a DTO in parallel:
/// on-prem there is no API DTO, and Core's import service accepts
/// <see cref="Alnotra.Core.Data.Entities.OnPremDeployment"/> as-is.</summary>
public sealed record DeploymentInput(
    Guid? Id,
    string Code,
    string Name,
    string ClientCodes,
    string ApiBaseUrl,
    string PlanName,
    string LimitsJson,
    string FeaturesJson,
    string ProfileJson,
    int GraceDays,
    string Enforcement
);

/// <summary>A deployment with its latest licence and licence count — the list page's unit.
/// A view model, not an entity; Latest is what the list's State column reads.</summary>
public sealed record DeploymentRow(
    OnPremDeployment Deployment,
    OnPremLicence? Latest,
    int Licences
);
