/*
 * Declares immutable records that carry store, figure and add-on values, with value-based equality
 * and no logic of their own.
 */
using System;

namespace Alnotra.Admin.Services;

public sealed record ReportedStore(string Code, string Name, string State);
/// <summary>
/// Used and Limit may each be null, and Note defaults to null when omitted.
/// </summary>
public sealed record StoreFigure(string Label, decimal? Used, long? Limit, string Unit, string? Note = null);
public sealed record StoreAddOnView(
    string Code, string Name, int Quantity, DateOnly StartsOn, DateOnly? EndsOn,
    DateOnly? TermEndsOn, Guid? RenewalInvoiceId, string? RenewalInvoiceStatus, bool Active,
    decimal? Price, decimal? SetupFee, string? Cycle);
