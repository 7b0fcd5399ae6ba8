using System;

namespace Alnotra.Core.Data.Lifecycle;

/// <summary>
/// The pending checkout that has been started: the subscription created and the invoice that's
/// now due — <c>InvoiceId</c> and <c>InvoiceNumber</c> may be null when no invoice is made.
/// </summary>
public sealed record CheckoutStarted(Guid SubscriptionId, Guid? InvoiceId, string? InvoiceNumber, decimal AmountDue);
