/*
 * Immutable records carry admin commerce data for display: wallet rows with balance figures, a
 * wallet paired with its ledger rows, and tenant entitlements whose Off property summarises the
 * disabled channels as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Admin.Services
{
    public sealed record WalletListRow(
        Guid TenantId, string Workspace, string Organisation, short ProductId,
        string ProductName, decimal Balance, decimal Reserved, decimal Spendable,
        decimal LowBalanceThreshold, bool IsLow, string Status);

    public sealed record WalletDetailView(WalletListRow Wallet, IReadOnlyList<LedgerRow> Ledger);

    public sealed record EntitlementRow(
        Guid TenantId, string Workspace, string Organisation, string ProductName,
        bool IsEnabled, bool Sms, bool WhatsApp, bool Email, bool Push, bool InApp,
        string? Reason, DateTime? ChangedAtUtc)
    {
        /// <summary>Which channels are switched off, for quick scanning.</summary>
        public string Off
        {
            get
            {
                // With messaging disabled overall, the individual channel flags are not reported.
                if (!IsEnabled) return "Messaging off";
                // Disabled channels keep this fixed order, so with Sms and Push false the result
                // is "SMS, Push".
                var off = ((IEnumerable<(bool On, string Name)>)
                    new (bool, string)[] {
                        (WhatsApp, "WhatsApp"), (Sms, "SMS"), (Email, "E-mail"),
                        (Push, "Push"), (InApp, "In-app") })
                    .Where(x => !x.On).Select(x => x.Name);
                var s = string.Join(", ", off);
                // An empty join means all five channel flags are true.
                return string.IsNullOrEmpty(s) ? "Nothing (every channel allowed)" : s;
            }
        }
    }
}
