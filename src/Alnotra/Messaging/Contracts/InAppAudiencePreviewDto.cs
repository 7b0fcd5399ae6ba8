using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts;

/// <summary>
/// In-app test send audience preview — the SAFETY surface for the authoring
/// cutover. Lets the authoring admin page resolve the SAME staff audience a test broadcast
/// WOULD reach and show a hard-stop count before any send can be wired from the page.
///
/// This preview is read-only. It returns <c>Total</c> + recipient names
/// only — NEVER a stored expected-count comparison (the count is ALWAYS the computed audience).
///
/// SCOPE — deliberately a DISTINCT file from the shared authoring surface DTO.
/// </summary>
public sealed record InAppAudiencePreviewDto(
    /// <summary>The fixed gate tenant the audience was selected on.</summary>
    Guid TenantId,
    /// <summary>Display name of the gate tenant.</summary>
    string TenantName,
    /// <summary>The fixed gate address that scoped the audience.</summary>
    string RecipientAddress,
    /// <summary>Which bounded description the audience filter produced (a plain display class,
    /// never a stored expected count).</summary>
    string Describes,
    /// <summary>True only when the gate address resolved at least one staff user.</summary>
    bool IsValidAddress,

    // ---- computed hard-stop count ------------------------------------------
    /// <summary>Number of staff targets the SAME selection would reach — safety gate.</summary>
    int Total,
    /// <summary>The distinct staff targets (name + masked contact + roles).</summary>
    IReadOnlyList<InAppAudienceMemberDto> Recipients,
    /// <summary>Populated only when <see cref="IsValidAddress"/> is false (no-match error).</summary>
    string? Warning);

/// <summary>
/// One staff recipient in the in-app test send audience preview: a
/// masked contact and a denormalised role-name snapshot only — never a token, hash, expected
/// count, or revealed full email.
/// </summary>
public sealed record InAppAudienceMemberDto(
    /// <summary>Opaque correlation key so the admin can pick a recipient.</summary>
    Guid UserId,
    /// <summary>Display name.</summary>
    string FullName,
    /// <summary>Obfuscated masked contact, NEVER the raw email.</summary>
    string EmailMasked,
    /// <summary>Home outlet id — the outlet scope.</summary>
    long? HomeOutletId,
    /// <summary>Denormalised role-name snapshot ("Helpdesk Staff" / "Admin").</summary>
    IReadOnlyList<string> Roles);
