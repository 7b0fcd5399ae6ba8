/*
 * Step definition record; both links and Weight default to null, and IsRequired defaults to true.
 */
namespace Alnotra.Core.Data.Content;

public sealed record StepInput(
    string Code,
    string Title,
    string? HelpUrl = null,
    string? DeepLink = null,
    bool IsRequired = true,
    byte? Weight = null
);
