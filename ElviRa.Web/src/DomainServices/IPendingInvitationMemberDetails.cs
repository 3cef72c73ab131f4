/*
 * Read-only nickname, name and phone number of an invitee whose invitation is pending.
 */
namespace ElviRa.Web.DomainServices {
	public interface IPendingInvitationMemberDetails {
		string Nickname { get; }
		string Name { get; }
		string PhoneNumber { get; }
	}
}
