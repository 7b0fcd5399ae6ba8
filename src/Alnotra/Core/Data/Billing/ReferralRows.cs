using System;
using System.Collections.Generic;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>One row of the merchant's referral list.</summary>
public sealed record ReferralRow(
    Guid           Id,
    string         Referred,
    string         Product,
    ReferralStatus Status,
    string         Reason,
    DateTime       SignedUpAtUtc,
    DateTime?      ConvertedAtUtc,
    decimal?       Reward);

/// <summary>An admin's view of one referral, across every merchant.</summary>
public sealed record ReferralAdminRow(
    Guid           Id,
    string         Referrer,
    string         Referred,
    string         Code,
    string         Product,
    ReferralStatus Status,
    string         Reason,
    DateTime       SignedUpAtUtc,
    DateTime?      ConvertedAtUtc,
    decimal?       Reward);

/// <summary>
/// What the merchant's home page shows about referrals: the code, its link and QR image,
/// the referrals, the amount earned and the programme.
/// </summary>
public sealed record ReferralHome(
    string                        Code,
    string                        Link,
    string                        QrSvg,
    IReadOnlyList<ReferralRow>    Referrals,
    decimal                       Earned,
    ReferralProgramme             Programme);
