using System;
using System.Collections.Generic;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Billing;

/// <summary>One Tally voucher ready for rendering — a sales or payment receipt, with its journal lines.</summary>
public sealed record Voucher(
    DateOnly Date,
    string Type,                      // "Sales" | "Receipt"
    string Number,                    // the invoice number / receipt number
    string Party,
    string? PartyGstin,
    string Narration,
    IReadOnlyList<JournalEntry> Entries);

/// <summary>Everything needed to render one accounting pack — a date window, one voucher register, the vocabulary.</summary>
public sealed record AccountingBatch(
    DateOnly From,
    DateOnly To,
    string Company,
    LedgerNames Ledgers,
    IReadOnlyList<Voucher> Vouchers,
    /// <summary>(name, GSTIN — null if unknown, state name) of every party touched in the window, deduped for masters.</summary>
    IReadOnlyList<(string Name, string? Gstin, string State)> Parties);
