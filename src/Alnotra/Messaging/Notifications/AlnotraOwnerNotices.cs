using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnotra.Messaging.Notifications;

/// <summary>
/// The finite owner-facing notice catalog — fixed, code-defined identifiers.
/// <see cref="Codes"/> is ordered wallet-first.
/// </summary>
public static class AlnotraOwnerNotices
{
    /// <summary>
    /// Each value equals its own name through nameof, so renaming a constant changes the stored
    /// code.
    /// </summary>
    public const string WalletTopUpInvoiced = nameof(WalletTopUpInvoiced);
    public const string WalletCredited = nameof(WalletCredited);
    public const string WalletLowBalance = nameof(WalletLowBalance);
    public const string WalletEmpty = nameof(WalletEmpty);
    public const string WalletAdjusted = nameof(WalletAdjusted);
    public const string CreditRequestReceived = nameof(CreditRequestReceived);
    public const string CreditRequestApproved = nameof(CreditRequestApproved);
    public const string CreditRequestDeclined = nameof(CreditRequestDeclined);

    /// <summary>To a Host outlet: a new tenant request awaits credit approval.</summary>
    public const string StaffCreditRequest = nameof(StaffCreditRequest);

    /// <summary>
    /// IsWallet reads only the first eight entries. The wallet and credit-request codes must
    /// therefore stay at the front, and a new one must go there with the count raised.
    /// StaffCreditRequest is not in this list, so IsWallet returns false for it.
    /// </summary>
    public static readonly IReadOnlyList<string> Codes =
    [
        WalletTopUpInvoiced,
        WalletCredited,
        WalletLowBalance,
        WalletEmpty,
        WalletAdjusted,
        CreditRequestReceived,
        CreditRequestApproved,
        CreditRequestDeclined,
        "OwnerWelcome",
        "TrialStarted",
        "TrialEnding",
        "TrialExpired",
        "TrialConverted",
        "PurchaseCompleted",
        "PlanChangeReviewNeeded",
        "PlanChangeResolved",
        "DataPackageReady",
        "ClosureStarted",
    ];

    /// <summary>True for any of the wallet and credit-request notice codes (case-insensitive).</summary>
    public static bool IsWallet(string? code)
        => code is not null
            && Codes.Take(8).Contains(code, StringComparer.OrdinalIgnoreCase);
}
