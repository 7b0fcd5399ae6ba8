using System;
using System.Collections.Generic;

namespace Alnotra.Messaging.Contracts {
    /// <summary>
    /// Dry-run of a push blast, so Operations gets a
    /// "what would this push reach" badge without dispatching anything.
    /// </summary>
    public sealed record PushAudiencePreviewDto(
        Guid    TenantId,
        string  TenantName,
        string  RecipientAddress,
        string  Describes,
        bool    IsValidAddress,
        int     Total,
        int     WithDevices,
        int     AndroidDevices,
        int     WindowsDevices,
        IReadOnlyList<PushAudienceMemberDto> Recipients,
        // Whether the tenant has a push credential provisioned,
        // with a warning to show when it has not.
        bool    CredentialReady,
        string? CredentialWarning,
        string? Warning);

    /// <summary>
    /// One entry in PushAudiencePreviewDto.Recipients, carrying that recipient's own Android and
    /// Windows device counts. HomeOutletId and LastSeenAtUtc are nullable, so consumers must handle
    /// a member with neither. Being a record, it compares by value, except Roles, which compares by
    /// list reference.
    /// </summary>
    public sealed record PushAudienceMemberDto(
        Guid                            UserId,
        string                          FullName,
        long?                           HomeOutletId,
        IReadOnlyList<string>           Roles,
        int                             AndroidDevices,
        int                             WindowsDevices,
        DateTime?                       LastSeenAtUtc);

    /// <summary>
    /// Fire one test push at a single device address.
    /// </summary>
    public sealed record SendPushTestRequest(
        Guid   TenantId,
        string RecipientAddress,
        string Subject,
        string Body);
}
