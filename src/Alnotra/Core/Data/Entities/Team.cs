/*
 * Entity for a team that cases can be assigned to, with a name, an optional email, a scope
 * defaulting to Partner and an active flag; TeamMember rows hold its members.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class Team
    {
        public int Id { get; set; }

        /// <summary>Owning tenant; null = shared/global pool.</summary>
        public Guid? TenantId { get; set; }

        public string Name { get; set; } = default!;
        public string? Email { get; set; }
        public Alnotra.Core.Common.Enums.TeamScope Scope { get; set; } = Alnotra.Core.Common.Enums.TeamScope.Partner;
        /// <summary>
        /// Defaults to true, so a new team starts active.
        /// </summary>
        public bool IsActive { get; set; } = true;

        public DateTime CreatedAtUtc { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedAtUtc { get; set; }

        public Guid? UpdatedBy { get; set; }
        public byte[] RowVer { get; set; } = default!;
    }
}
