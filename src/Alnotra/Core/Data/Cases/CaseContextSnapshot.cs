using System;
using System.Text.Json;

namespace Alnotra.Core.Data.Cases;

/// <summary>
/// Lo que un cliente estaba viendo cuando capturó un caso: su plan, el estado
/// de su suscripción y el uso. Se lee desde el JSON guardado con
/// <see cref="From"/>.
/// </summary>
/// <param name="TakenAtUtc">Momento UTC de la captura.</param>
/// <param name="Workspace">Nombre de la instancia/espacio de trabajo.</param>
/// <param name="WorkspaceStatus">Estado operativo de la instancia.</param>
/// <param name="PlanCode">Código estable del plan (p. ej. <c>pro</c>).</param>
/// <param name="PlanName">Nombre visible del plan (p. ej. "Pro").</param>
/// <param name="SubscriptionStatus">Texto ya traducido del estado de la suscripción.</param>
/// <param name="BillingCycle">Texto ya traducido del ciclo o "Sin ciclo de pago".</param>
/// <param name="TrialEndsAtUtc">Fin del trial en UTC, o <c>null</c> si no estaba en trial.</param>
/// <param name="OverdueInvoices">Número de facturas vencidas sin pagar.</param>
/// <param name="OldestOverdueDays">Días de la más antigua, o <c>null</c> si no hay vencidas.</param>
/// <param name="OverdueAmount">Monto vencido total, en decimal crudo.</param>
/// <param name="People">Cuentas de empleado del workspace.</param>
/// <param name="Units">Unidades monetizables bajo gestión.</param>
/// <param name="AppVersion">Versión de la instancia, o <c>null</c> si no aplica.</param>
public sealed record CaseContextSnapshot(
    DateTime TakenAtUtc,
    string Workspace,
    string WorkspaceStatus,
    string PlanCode,
    string PlanName,
    string SubscriptionStatus,
    string BillingCycle,
    DateTime? TrialEndsAtUtc,
    int OverdueInvoices,
    int? OldestOverdueDays,
    decimal OverdueAmount,
    int People,
    int Units,
    string? AppVersion)
{
    /// <summary>
    /// Web defaults match JSON names case-insensitively and in camelCase, and accept numbers
    /// written as strings. One shared instance lets the serializer reuse its cached metadata.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Lee una instantánea desde el JSON guardado.
    /// Devuelve <c>null</c> si el texto está vacío o no es JSON válido.
    /// </summary>
    public static CaseContextSnapshot? From(string? json)
    {
        // Whitespace-only text counts as empty, so it yields null instead of a parse error.
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }

        try
        {
            // The JSON literal "null" also returns null. Properties missing from the text take
            // their type's default, so strings may come back null.
            return JsonSerializer.Deserialize<CaseContextSnapshot>(json, Json);
        }
        catch (JsonException)
        {
            // Only malformed JSON is absorbed here. Any other exception reaches the caller.
            return null;
        }
    }
}
