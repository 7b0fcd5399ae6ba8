/*
 * Carries an approve-or-reject decision with an optional amount and note.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record DecideCreditRequestRequest(bool Approve, decimal? ApprovedAmount, string? Note);
