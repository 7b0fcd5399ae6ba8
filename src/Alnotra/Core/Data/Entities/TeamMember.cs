/*
 * Links a user to a team, flagging lead status and availability, which defaults to true.
 */
using System;

namespace Alnotra.Core.Data.Entities
{
    public class TeamMember
    {
        public int TeamId { get; set; }
        public Guid UserId { get; set; }
        public bool IsLead { get; set; }
        public bool IsAvailable { get; set; } = true;
    }
}
