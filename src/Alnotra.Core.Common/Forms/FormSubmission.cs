namespace Alnotra.Core.Common.Forms;

/// <summary>
/// The entry stamp for a new enquiry: stamped when the form is rendered and echoed back when it
/// is posted.
/// </summary>
public sealed record FormStart(string Stamp);

/// <summary>
/// The submitting client's own details: address, user agent and host.
/// </summary>
public sealed record FormClient(string Ip, string UserAgent, string Host);
