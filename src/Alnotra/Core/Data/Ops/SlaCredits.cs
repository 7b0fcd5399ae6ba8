/*
 * Records that carry SLA policy and credit rows, plus the outcome of a credit run for one month:
 * uptime entries, counts, total amount and the credit rows produced.
 */
using System;
using System.Collections.Generic;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

public sealed record SlaPolicyRow(
    int Id, short? ProductId, string Product, int? PlanFamilyId, string Plan,
    decimal TargetPercent, decimal CreditPercent, bool IsActive);

public sealed record SlaCreditRow(
    long Id, Guid OrganisationId, string Organisation, short ProductId, string Product, string Month,
    decimal UptimePercent, decimal TargetPercent, decimal CreditPercent, decimal BaseAmount,
    decimal CreditAmount, SlaCreditStatus Status, string Note);

public sealed record SlaRunResult(
    string Month, IReadOnlyList<SlaUptime> Uptime, int Organisations, int Granted, decimal Amount)
{
    /// <summary>
    /// Starts as an empty array, so a result built without setting Rows gives an empty list instead
    /// of null.
    /// </summary>
    public IReadOnlyList<SlaCredit> Rows { get; init; } = Array.Empty<SlaCredit>();

    /// <summary>
    /// False unless set with an object initializer.
    /// </summary>
    public bool DryRun { get; init; }
}
