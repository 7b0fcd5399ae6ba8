/*
 * Immutable record pairing an app link and hold flag with optional invoice details.
 */
namespace Alnotra.Console.OpsApp.Modules;

public sealed record SignupDoneView(
    string Name, string Product, string AppUrl, bool Held, Guid? InvoiceId,
    string? InvoiceNumber, decimal AmountDue);
