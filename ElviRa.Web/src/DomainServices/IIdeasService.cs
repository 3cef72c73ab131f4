using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {

	/// <summary>
	/// Ideas feature operations; check IsEnabled before calling the rest.
	/// </summary>
	public interface IIdeasService {
		/// <summary>
		/// Indicates whether or not the ElviRa Ideas feature is enabled
		/// </summary>
		bool IsEnabled { get; }

		/// <summary>
		/// Create a new IdeaScale user in response to the specified request.
		/// </summary>
		/// <param name="newUserRequest">User info</param>
		/// <returns>A result of account creation</returns>
		CreateUserResult CreateNewIdeasUser( NewUserRequest newUserRequest );

	    /// <summary>
	    /// The oid identifies the forum whose administrators are listed.
	    /// </summary>
	    IEnumerable<ForumAdminMember> RetrieveAdminsForForum(string oid);

        /// <summary>
        /// Argument order is member then forum; RemoveAdministration takes forum then member.
        /// </summary>
        void AdministerForum(string memberOid, string forumOid);

        void RemoveAdministration(string forumOid, string memberOid);

        /// <summary>
        /// The tabs shown depend on the member given.
        /// </summary>
        IdeasTabs GetVisibleTabs( string memberOid );

        bool IsForumAdmin(string memberOid);
        void CreateIdeasAdministrator(string memberOID);
	    void RemoveIdeasAdministrator(string memberOID);
	    /// <summary>
	    /// Ties an Ideas user id to a member oid so both accounts point to each other.
	    /// </summary>
	    void LinkIdeasUserToEnterpriseMember(string memberOID, long userID);

	    IdeaWithValidCategories GetIdeaWithValidCategories(string ideaOid);
	    void UpdateCategory(string ideaOid, long categoryID);

        
        /// <summary>
        /// Keyed by a numeric idea id, not an oid token.
        /// </summary>
        List<IdeaVoter> RetrieveIdeaVoters(long id);
        /// <summary>
        /// Keyed by a numeric Ideas user id, not a member oid.
        /// </summary>
        List<IdeaVotedOn> RetrieveVotedOn(long userId);

	    bool IsIdeasAdministrator(string memberOid);
        bool CanUserCreateIdea(string memberOid);
	}

}
