using Alnotra.Core.Data.Billing;

namespace Alnotra.Core.Data.Partners;

/// <summary>Runs the commission calculation end to end and reports what it did.
/// This calls only existing, idempotent steps: the repair sweep, then the settle
/// sweep. Running it twice changes nothing that is already decided.</summary>
public static class PartnerCommissionRun
{
    /// <summary>
    /// Uses OpsGateway.Current rather than an injected gateway. Nothing from the partners, ledger
    /// or referrals parameters is sent.
    /// </summary>
    public static Task<CommissionRunResult> RunAsync(
        PartnerService partners, PartnerLedgerService ledger, ReferralService referrals,
        CancellationToken ct = default)
        => Alnotra.Ops.Contracts.OpsGateway.Current.CallAsync<CommissionRunResult>(
            "PartnerCommissionRun.RunAsync", true, Array.Empty<object?>(), ct);
}
