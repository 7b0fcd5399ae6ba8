using System.Linq.Expressions;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing
{
    /// <summary>The fields an operator enters when setting up or editing a programme — without tenancy or
    /// timestamps, which the service stamps.</summary>
    public sealed record ReferralProgrammeInput(
        bool IsActive, ReferralRewardType RewardType, decimal RewardValue, decimal? RewardCap,
        int? MaxRewardsPerReferrer, int? CreditExpiryDays, int? ConversionWindowDays,
        string? ReferredCouponCode, string Terms);

    /// <summary>Referral programmes and their codes, and the maths of a reward.</summary>
    public sealed class ReferralService
    {
        /// <summary>No 0/O/1/I — a code read out over a till, a call or a QR must not be ambiguous.</summary>
        public const string Alphabet = "ABCDEFGHJKMNPQRSTUVWXYZ23456789";
        /// <summary>
        /// The length sets both the stack buffer in NewCode and how many codes are possible.
        /// </summary>
        public const int CodeLength = 8;
        private readonly Alnotra.Ops.Contracts.IOpsGateway _gw;
        public ReferralService(Alnotra.Ops.Contracts.IOpsGateway gw) { _gw = gw; }

        public Task<IReadOnlyList<ReferralAdminRow>> ListAsync(ReferralStatus? status = null, CancellationToken ct = default)
            => _gw.CallAsync<IReadOnlyList<ReferralAdminRow>>("ReferralService.ListAsync", false, new object?[] { status }, ct);

        public Task<IReadOnlyList<ReferralProgramme>> ProgrammesAsync(CancellationToken ct = default)
            => _gw.CallAsync<IReadOnlyList<ReferralProgramme>>("ReferralService.ProgrammesAsync", false, Array.Empty<object>(), ct);

        public Task<Alnotra.Core.Common.Results.Result<ReferralProgramme>> SaveProgrammeAsync(
            short? productId, ReferralProgrammeInput i, System.Guid by, CancellationToken ct = default)
            => _gw.CallAsync<Alnotra.Core.Common.Results.Result<ReferralProgramme>>("ReferralService.SaveProgrammeAsync", true, new object?[] { productId, i }, ct);

        /// <summary>The one the buyer lands on and is invited to hand on.</summary>
        public Task<ReferralHome> HomeAsync(Guid organisationId, string publicSiteUrl, CancellationToken ct = default)
            => _gw.CallAsync<ReferralHome>("ReferralService.HomeAsync", false, new object?[] { organisationId, publicSiteUrl }, ct);

        /// <summary>The link a code turns into — where the code is mentioned, it is the link they come back by.</summary>
        public static string Link(string publicSiteUrl, string code)
            => publicSiteUrl.TrimEnd('/') + "/signup?ref=" + Uri.EscapeDataString(code);

        public static string QrSvg(string link) => Alnotra.Core.Common.Qr.QrCodeSvg.FromText(link, 4, 5);

        /// <summary>A code that has no 0/O/1/I in it.</summary>
        public static string NewCode()
        {
            Span<char> s = stackalloc char[CodeLength];
            // GetInt32 picks uniformly from the 31 letters, without modulo bias, from a
            // cryptographic source, so one code says nothing about the next. Eight characters give
            // 31^8, about 8.5×10^11, codes. Uniqueness is not checked here.
            for (var i = 0; i < CodeLength; i++) s[i] = Alphabet[System.Security.Cryptography.RandomNumberGenerator.GetInt32(Alphabet.Length)];
            return new string(s);
        }

        /// <summary>The reward, from the programme, on the first invoice's net. Percent is rounded to the
        /// cent, the cap applies when set, and the result is never below zero.</summary>
        public static decimal Reward(ReferralProgramme p, decimal firstInvoiceTaxable)
        {
            // Percent is rounded half away from zero, so 15% of 49.99 is 7.4985, giving 7.50. A
            // fixed reward ignores the invoice amount.
            var raw = p.RewardType == ReferralRewardType.PercentOfFirstInvoice
                ? Math.Round(firstInvoiceTaxable * p.RewardValue / 100m, 2, MidpointRounding.AwayFromZero)
                : p.RewardValue;
            // The cap applies before the floor, so a cap of 5 turns that 7.50 into 5.00. A
            // negative invoice net or reward value gives 0, never a negative reward.
            return Math.Max(0m, p.RewardCap is { } c ? Math.Min(raw, c) : raw);
        }
    }
}
