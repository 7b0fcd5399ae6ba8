/*
 * Entity for a follow-up task on a case, due at a UTC time and assigned to exactly one user, with
 * an optional note.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class FollowUpTask
    {
        public Guid Id { get; set; }
        public Guid CaseId { get; set; }
        public DateTime DueAtUtc { get; set; }
        public Guid AssignedUserId { get; set; }
        public string? Note { get; set; }
        /// <summary>
        /// Null until a completion time is recorded.
        /// </summary>
        public DateTime? CompletedAtUtc { get; set; }
        public DateTime CreatedAtUtc { get; set; }
        public Guid? CreatedBy { get; set; }
        public DateTime? UpdatedAtUtc { get; set; }
        public Guid? UpdatedBy { get; set; }
        public byte[] RowVer { get; set; } = default!;
    }
}
