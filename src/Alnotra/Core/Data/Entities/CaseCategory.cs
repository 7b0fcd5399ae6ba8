/*
 * Entity for one case category: a named entry scoped by case type and, when set, by product and
 * tenant, carrying default SLA policy, team and priority values.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class CaseCategory
    {
        public int Id { get; set; }
        public Alnotra.Core.Common.Enums.CaseType CaseType { get; set; }
        public short? ProductId { get; set; }
        public Guid? TenantId { get; set; }
        /// <summary>
        /// Refers to another category's Id; nullable, so a category need not have a parent.
        /// </summary>
        public int? ParentId { get; set; }
        public string Name { get; set; } = default!;
        public int? SlaPolicyId { get; set; }
        public int? DefaultTeamId { get; set; }
        public Alnotra.Core.Common.Enums.CasePriority DefaultPriority { get; set; } = Alnotra.Core.Common.Enums.CasePriority.Normal;
        /// <summary>
        /// Defaults to true, so a newly constructed category is active unless cleared.
        /// </summary>
        public bool IsActive { get; set; } = true;
        public short SortOrder { get; set; }

        public DateTime CreatedAtUtc { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedAtUtc { get; set; }
        public Guid? UpdatedBy { get; set; }
        public byte[] RowVer { get; set; } = default!;
    }
}
