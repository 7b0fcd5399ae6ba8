/*
 * Outcomes of an autopay charge; Succeeded is first, so default(AutopayChargeState) is Succeeded.
 */
using Alnotra.Core.Common.Results;

namespace Alnotra.Core.Data.Billing;

public enum AutopayChargeState { Succeeded, Pending, Failed }
