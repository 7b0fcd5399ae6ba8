/*
 * Defines a recipient record and a fixed preview-name limit of 50.
 */
using System;
using System.Collections.Generic;

#nullable enable

namespace Alnotra.Messaging.Notifications;

public sealed class InAppRecipientResolver
{
    public const int PreviewNameLimit = 50;

    /// <summary>
    /// Name, email and home outlet may be null; Roles is declared non-nullable.
    /// </summary>
    public sealed record InAppRecipientDto(
        Guid UserId,
        string? FullName,
        string? Email,
        long? HomeOutletId,
        IReadOnlyList<string> Roles);
}
