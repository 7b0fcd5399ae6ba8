/*
 * A ledger posting: ledger name plus debit and credit amounts.
 */
namespace Alnotra.Core.Data.Billing;

public sealed record JournalEntry(string Ledger, decimal Debit, decimal Credit);
