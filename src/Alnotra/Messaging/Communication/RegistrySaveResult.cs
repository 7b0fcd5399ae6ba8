namespace Alnotra.Messaging.Communication;

/// <summary>
/// Result of a provider template save: the template ID plus whether a new
/// registry row was created, how many variables the template references, and
/// any non-fatal warnings.
/// </summary>
public sealed record RegistrySaveResult(
    int ProviderTemplateId,
    bool Created,
    int VariableCount,
    IReadOnlyList<string> Warnings);
