namespace Alnotra.Messaging.Communication;

/// <summary>
/// Pure template-shape extraction result.
/// Derived from unit=1's approved template graph as PURE FUNCTIONS of
/// <c>(HeaderFormat, BodyText, ButtonParameterCount)</c> — computed ONLY from those
/// three inputs, never a conversion-derived field, never template identity.
///
/// ComponentSignature = (BodyVariableCount, HeaderFormat, ButtonParameterCount).
/// Generic by construction: any approved template of any shape produces the right
/// signature with zero template-enumerating code.
/// </summary>
public sealed record TemplateShape(
    int    BodyVariableCount,
    string HeaderFormat,
    int    ButtonParameterCount,
    // The parameter-stripped fixed body enters the hash — the only anti-collision
    // guard; BodyVariableCount alone cannot distinguish two templates that differ
    // only in fixed text.
    string BodyText);
