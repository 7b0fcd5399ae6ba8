using System;

namespace Alnotra.Core.Data.Practices;

/// <summary>
/// A change of who pays for a workspace, to be told to the practice and to
/// the workspace's users.
/// </summary>
public sealed record PayerChangeNotice(
    long Id,
    Guid TenantId,
    string Workspace,
    Guid PracticeId,
    string PracticeName,
    string Reason,
    DateOnly? GraceUntil);
