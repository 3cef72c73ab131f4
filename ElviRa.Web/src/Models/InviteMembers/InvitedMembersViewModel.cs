/*
 * Groups invited members into three result sets: created, reinvited and uninvited.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.InviteMembers 
{

	public class InvitedMembersViewModel 
    {
		public IEnumerable<InvitedMember> CreatedMembers { get; set; }
        public IEnumerable<InvitedMember> ReinvitedMembers { get; set; }
        public IEnumerable<InvitedMember> UninvitedMembers { get; set; }
	}
}
