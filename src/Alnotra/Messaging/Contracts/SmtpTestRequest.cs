/*
 * Single-field immutable record holding the recipient address as a string.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record SmtpTestRequest(string ToAddress);
