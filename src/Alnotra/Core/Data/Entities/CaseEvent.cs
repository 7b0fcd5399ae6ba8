/*
 * Entity for one recorded change on a case: its event type, optional before and after values as
 * text, the acting user if any, and the UTC time.
 */
using Alnotra.Core.Common.Enums;
using System;

namespace Alnotra.Core.Data.Entities
{
    public class CaseEvent
    {
        public long Id { get; set; }
        public Guid CaseId { get; set; }
        public Alnotra.Core.Common.Enums.CaseEventType EventType { get; set; }
        public string? FromValue { get; set; }
        public string? ToValue { get; set; }
        public Guid? ByUserId { get; set; }
        public DateTime AtUtc { get; set; }
    }
}
