/*
 * Member operations: the logged-in member, lookups by oid, following, member searches, bulk
 * creation from email addresses, avatars, counts, logins, and role or manager assignment. The
 * generic overloads return DTO subtypes chosen by the caller, which need a parameterless
 * constructor.
 */
using System.Collections.Generic;
using ElviRa.Domain;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Persistence;
using Login = ElviRa.Web.Models.Login;
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
    public interface IMemberService
    {
		string GetAvatarFromIconProxyUrl(string url);
		Member CurrentlyLoggedIn();
		/// <summary>
		/// The generic form returns the logged-in member as a DTO subtype that the caller chooses.
		/// </summary>
		T CurrentlyLoggedIn<T>() where T: DTO, new();
		Member Get(string memberOidToken);
		Member GetActiveMember(string oidToken);
		/// <summary>
		/// Batch lookup that takes many oid strings at once instead of one per call.
		/// </summary>
		IEnumerable<Member> Get(IEnumerable<string> oids);
		void Follow(string memberOidToken);
		void Unfollow(string memberOidToken);
		IEnumerable<T> FindMembersToFollow<T>(string q) where T : DTO, new();
		IEnumerable<T> FindCollaboratingMembers<T>(string searchTerm) where T : DTO, new();
		bool IsFollowing(string memberOidToken);
        bool ConversationsHidden();
		/// <summary>
		/// Each address becomes an InvitedMember, with the default role and project passed as
		/// strings.
		/// </summary>
		IEnumerable<InvitedMember> CreateMembersFromEmailAddress(IEnumerable<string> mailAddressCollection, string defaultRole, string project);
		IEnumerable<InvitedMember> CreateCollaboratorMembersFromEmailAddress(IEnumerable<string> mailAddressCollection);
		bool IsAvatarVisibilitySwitchedOn();
		bool MemberWithEmailAddressExists(string email);
        /// <summary>
        /// The caller passes an Action that edits an Asset and gets an Asset back, so the landing
        /// page is changed through a callback.
        /// </summary>
        Asset SaveLandingPage(System.Action<Asset> updateAsset);
        IEnumerable<FollowableMember> GetFollowedMembers();
		/// <summary>
		/// Uses the fully qualified Conversations Participant type and returns the followers of the
		/// given oid token.
		/// </summary>
		IEnumerable<ElviRa.Web.Models.Conversations.Participant> GetFollowersOf(string oidToken);
		/// <summary>
		/// Counts members, using a filter token string as the only input.
		/// </summary>
		int Count(string filter2Token);
		string Avatar(string avatarOid);
		void SetAvatar(Oid memberOid, Oid imageOid);
		Login GetLoginByUsername(string username);
        /// <summary>
        /// Each of these three methods takes an OidCollection, so one call can assign to many
        /// members.
        /// </summary>
        void AssignDefaultRole(OidCollection memberOids, Oid roleOid);
        void AssignManager(OidCollection memberOids, Oid memberOid);
        void AssignProjectRoleToMembers(OidCollection memberOids, Oid scopeOid, Oid roleOid);
	}
}
