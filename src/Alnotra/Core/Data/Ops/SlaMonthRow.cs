using System;
using System.Collections.Generic;
using Alnotra.Core.Data.Ops;

namespace Alnotra.Core.Data.Ops;

/// <summary>One row of the availability-SLA table (month + product name).</summary>
/// <param name="Month">YYYY-MM start.</param>
/// <param name="ProductId">Product the uptime is measured against.</param>
/// <param name="Product">Product name (joined).</param>
/// <param name="UptimePercent">Measured monthly uptime.</param>
/// <param name="DowntimeMinutes">Minutes counted against the SLA.</param>
/// <param name="TotalMinutes">Minutes in the month.</param>
/// <param name="TargetPercent">Product uptime target; null when unset.</param>
/// <param name="CreditPercent">Service credit percent; null when the product has no target.</param>
/// <param name="CreditAmount">Service credit amount.</param>
/// <param name="Standing">SLA standing for the month.</param>
/// <param name="Incidents">Incidents counted against the SLA for the month.</param>
/// <param name="UptimeFinal">Uptime has been finalized for the month.</param>
/// <param name="UptimeComputedAtUtc">When the uptime was finalized.</param>
/// <param name="SlaCreditId">The SLA credit's id, else null.</param>
/// <param name="TenantCreditId">The issued (tenant) credit note's id, else null.</param>
/// <param name="Note">Free-text note, else null.</param>
public sealed record SlaMonthRow(
    string                    Month,
    short                     ProductId,
    string                    Product,
    decimal                   UptimePercent,
    int                       DowntimeMinutes,
    int                       TotalMinutes,
    decimal?                  TargetPercent,
    decimal?                  CreditPercent,
    decimal                   CreditAmount,
    SlaStanding               Standing,
    IReadOnlyList<SlaIncident> Incidents,
    bool                      UptimeFinal,
    DateTime?                 UptimeComputedAtUtc,
    long?                     SlaCreditId,
    Guid?                     TenantCreditId,
    string?                   Note);
