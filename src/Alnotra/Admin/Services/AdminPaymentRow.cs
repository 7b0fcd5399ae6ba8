using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

/// <summary>One row of <c>/admin/payments</c>: a settled money movement with its invoice references and its
/// unapplied balance. <see cref="PaidAtUtc"/> is the settlement instant.</summary>
public sealed record AdminPaymentRow(
    Guid Id,
    string Organisation,
    string OrganisationCode,
    DateTime? PaidAtUtc,
    decimal Amount,
    BillingGateway Gateway,
    BillingPaymentMethod? Method,
    string? Reference,
    string? ReceiptNumber,
    decimal Unallocated,
    IReadOnlyList<string> Invoices);
