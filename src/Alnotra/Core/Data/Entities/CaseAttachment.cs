using System;

namespace Alnotra.Core.Data.Entities
{
    /// <summary>
    /// Links one stored file to a case, and optionally to one message.
    /// </summary>
    public class CaseAttachment
    {
        public Guid Id { get; set; }
        public Guid CaseId { get; set; }
        public long? CaseMessageId { get; set; }      // NULL = grievance/I&R evidence, not a NOTE
        public Guid FileId { get; set; }
    }
}
