using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Partner ticket detail - a ticket plus its conversation and whether the partner
/// may reply. Text can be hidden.
/// </summary>
public sealed record PartnerTicketDetail(PartnerTicketRow Ticket, string Description, IReadOnlyList<PartnerTicketMessage> Messages, bool CanReply, bool TextHidden = false);
