using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

/// <summary>Save a tenant × event block exemption.</summary>
public sealed record SaveBlockExemptEventRequest(Guid? TenantId, string EventCode, string Reason);

/// <summary>Current platform-admin view: exempt events + the dropdowns.</summary>
public sealed record BlockExemptBoardDto(
    IReadOnlyList<BlockExemptEventDto> Exemptions,
    IReadOnlyList<RateTenantOptionDto> Tenants,
    IReadOnlyList<string> EventCodes,
    bool BlockOnInsufficientCreditEnabled);
