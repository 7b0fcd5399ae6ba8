using System;

namespace Alnotra.Core.Data.Practices;

/// <summary>An active practice link that has never been invited or reminded.</summary>
public sealed record PracticeClientReminder(
    Guid TenantId,
    Guid PracticeId,
    Guid EngagementId,
    short ProductId,
    string Workspace,
    string PracticeName,
    string? OwnerName,
    int Days);
