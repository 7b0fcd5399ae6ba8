namespace Alnotra.Core.Common.Reporting;

/// <summary>
/// Antal meddelanden per tenant, kanal och status i perioden.
/// </summary>
public sealed record MessageCountFact(System.Guid TenantId,
    short? ProductId, string Channel, string Status, int Count);
