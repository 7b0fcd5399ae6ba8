using System;

namespace Alnotra.Core.Data.Practices;

/// <summary>
/// A failed charge that a practice's owner is to be told about.
/// </summary>
public sealed record ArrearNotice(
    Guid InvoiceId,
    Guid TenantId,
    string Workspace,
    Guid PracticeId,
    string PracticeName,
    DateOnly GraceUntil);
