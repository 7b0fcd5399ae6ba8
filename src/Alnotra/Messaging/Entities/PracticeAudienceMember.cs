namespace Alnotra.Messaging.Entities;

/// <summary>A member of a practice audience. <see cref="Kind"/> tells which pool the row
/// comes from: <c>P</c> for the practice's own members, <c>E</c> for an engagement's
/// members (<see cref="EngagementId"/> set).
/// </summary>
public class PracticeAudienceMember
{
    /// <summary>
    /// Defaults to P. EngagementId is set on E rows, so P rows leave it null.
    /// </summary>
    public string Kind { get; set; } = "P";
    public Guid ScopeId { get; set; }
    public Guid PracticeId { get; set; }
    public Guid? EngagementId { get; set; }
    public Guid? TenantId { get; set; }
    public Guid UserId { get; set; }
    public string FullName { get; set; } = null!;
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public string RoleCode { get; set; } = null!;
    public string RoleName { get; set; } = null!;
    public bool IsActive { get; set; }
}
