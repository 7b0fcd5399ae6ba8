/*
 * Entity for an SLA policy: first-response and resolution targets in minutes, an optional priority
 * it applies to, an optional calendar code and escalation JSON, and an active flag.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class SlaPolicy
    {
        public int Id { get; set; }
        public string Name { get; set; } = default!;
        public Alnotra.Core.Common.Enums.CasePriority? Priority { get; set; }
        /// <summary>
        /// Targets are whole minutes; for example, 240 stands for four hours.
        /// </summary>
        public int FirstResponseMinutes { get; set; }
        public int ResolutionMinutes { get; set; }
        public bool BusinessHoursOnly { get; set; }
        public string? CalendarCode { get; set; }
        public string? EscalationJson { get; set; }
        public bool IsActive { get; set; } = true;

        public DateTime CreatedAtUtc { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedAtUtc { get; set; }
        public Guid? UpdatedBy { get; set; }
        public byte[] RowVer { get; set; } = default!;
    }
}
