using System.Collections.Generic;

namespace Alnotra.Core.Common.Forms;

/// <summary>What one step of the enquiry form got back. <see cref="Errors"/> holds a
/// message per field name; <see cref="Status"/> defaults to 200; <see cref="Repeat"/>
/// marks a step that was answered before.</summary>
public sealed record EnquiryOutcome(
    bool Ok,
    string Token,
    string FirstName,
    string Message,
    string? FileProblem = null,
    IReadOnlyDictionary<string, string>? Errors = null,
    string? Error = null,
    int Status = 200,
    bool Repeat = false);
