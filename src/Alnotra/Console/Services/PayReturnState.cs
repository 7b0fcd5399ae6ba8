using System;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Console.Services;

/// <summary>
/// A payment's outcome as a payer sees it on return. Shared by
/// <see cref="ConsolePaymentRow"/> and <see cref="ConsoleReceiptLink"/>
/// so the two listing shapes cannot disagree about a status.
/// </summary>
public enum PayReturnState
{
    /// <summary>
    /// Received is the first member, so default(PayReturnState) is Received.
    /// </summary>
    Received,
    Pending,
    NotCompleted,
}
