namespace Alnotra.Console.Services;

/// <summary>The workspace fields an operative edits on the Workspaces page.</summary>
public sealed class WorkspaceForm
{
    /// <summary>The workspace's operative-chosen name. Required.</summary>
    public string? DisplayName { get; set; }

    /// <summary>The workspace's city — a directory id.</summary>
    public int? CityId { get; set; }

    /// <summary>The workspace's size.</summary>
    public int? Size { get; set; }
}
