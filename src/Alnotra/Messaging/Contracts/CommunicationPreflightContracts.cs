using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

/// <summary>One preflight check result with its level, detail and remedy.</summary>
public sealed record CommunicationCheckDto(string Name, string Level, string Detail, string Remedy);

/// <summary>Preflight summary — the tenant's effective config plus rollup.</summary>
public sealed record CommunicationPreflightDto(
    Guid TenantId,
    string TenantName,
    IReadOnlyList<CommunicationCheckDto> Checks,
    IReadOnlyList<string> MappedWhatsAppEvents,
    bool DispatcherIsRunning,
    DateTime? DispatcherLastBeatUtc,
    IReadOnlyList<string> MappedSmsEvents,
    bool SmsRequiresTemplate);

/// <summary>Send a real test message through the tenant adapter.</summary>
public sealed record SendTestMessageRequest(Guid TenantId, string Channel, string RecipientAddress, string Body, string? EventCode = null);
