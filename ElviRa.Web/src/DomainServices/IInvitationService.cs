/*
 * Invitation workflow: create an invitation for members, read pending details by key, complete an
 * invitation, classify email addresses, and check permission to send.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IInvitationService {
		IInvitation CreateInvitation(IEnumerable<InvitedMember> members, bool collaborator);
		IPendingInvitationMemberDetails GetPendingInvitationMemberDetailsFromKey(string key);
		void CompleteInvitation(CompleteInvitationCommand command, out IInviteData inviteData);
		IClassificationResult ClassifyEmailAddresses(IEnumerable<string> mailAddresses);
		bool CanSendInvitations();
	}
}
