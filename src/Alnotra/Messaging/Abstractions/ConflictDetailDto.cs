/*
 * Describes a conflicting resource by name and id, its current values as strings, and who last
 * changed it.
 */
namespace Alnotra.Messaging.Abstractions;

public sealed class ConflictDetailDto
{
    public string Resource { get; set; } = null!;
    public long ResourceId { get; set; }
    public IDictionary<string, string> Current { get; set; } = new Dictionary<string, string>();
    public string? LastChangedBy { get; set; }
}
