/*
 * Builds the email sent when a member is invited to a space.
 */
namespace ElviRa.Web.Eventing {
	public interface ISpaceMessageFormatter {
		EmailMessage CreateMemberInvitedToSpaceMessage(SpaceInvite spaceInvite);
	}
}
