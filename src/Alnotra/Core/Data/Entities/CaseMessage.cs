/*
 * Entity for one message on a case, holding the author type, the body, an internal flag, and an
 * optional channel and outbound message id.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class CaseMessage
    {
        public long Id { get; set; }
        public Guid CaseId { get; set; }
        public Alnotra.Core.Common.Enums.CaseAuthorType AuthorType { get; set; }
        public Guid? AuthorUserId { get; set; }       // NULL for customer/system
        public string Body { get; set; } = default!;
        /// <summary>
        /// Defaults to false, so a message is not internal unless flagged.
        /// </summary>
        public bool IsInternal { get; set; }
        public Alnotra.Core.Common.Enums.CaseChannel? Channel { get; set; }
        public long? OutboundMessageId { get; set; }
        public DateTime CreatedAtUtc { get; set; }
    }
}
