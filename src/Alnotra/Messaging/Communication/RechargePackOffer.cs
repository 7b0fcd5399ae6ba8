namespace Alnotra.Messaging.Communication;

/// <summary>One customer-facing recharge pack offered to BSS.</summary>
public sealed record RechargePackOffer(decimal Amount, string Label);
