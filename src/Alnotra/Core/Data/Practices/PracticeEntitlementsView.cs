using System;
using System.Collections.Generic;

namespace Alnotra.Core.Data.Practices;

/// <summary>The admin-only effective entitlement view for one practice.</summary>
public sealed record PracticeEntitlementsView(
    Guid PracticeId,
    string Product,
    string Plan,
    string PlanName,
    bool Assigned,
    bool PracticeEnabled,
    int? MaxClients,
    int Clients,
    int? MaxMembers,
    int Members,
    bool Bulk,
    IReadOnlyList<PracticeFeatureView> Features);
