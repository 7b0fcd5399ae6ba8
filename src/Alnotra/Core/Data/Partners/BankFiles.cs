/*
 * Plain records for generated bank payment files: a file's stored metadata, each payment written
 * to it, header/value column pairs, and the file settings with the keys they are stored under.
 */
using System;

namespace Alnotra.Core.Data.Partners;

public sealed record BankFileColumn(string H, string V);

public sealed record BankFileRow(Guid Id, Guid BatchId, string FormatCode, string FileName,
    int Lines, decimal Total, Guid GeneratedBy, DateTime GeneratedAtUtc, DateTime ExpiresAtUtc,
    int Downloads, DateTime? PurgedAtUtc) {
    /// <summary>
    /// A file can be fetched only if it has not been purged and is still before its expiry; at
    /// exactly ExpiresAtUtc it already counts as unavailable.
    /// </summary>
    public bool Available(DateTime nowUtc) => PurgedAtUtc is null && ExpiresAtUtc > nowUtc;
}

public sealed record BankPayment(string Name, string Account, string Ifsc, decimal Amount,
    string Mode, string Reference, string Narration, string PartnerCode,
    string? Pan, string? Email, string? Phone);

public sealed record BankFileSettings(int Minutes, decimal RtgsFrom, string DebitAccount) {
    /// <summary>
    /// Each key string corresponds to one constructor value: Minutes, RtgsFrom and DebitAccount.
    /// </summary>
    public const string MinutesKey = "partners.bankfile.minutes";
    public const string RtgsKey = "partners.bankfile.rtgsFrom";
    public const string DebitKey = "partners.bankfile.debitAccount";
}
