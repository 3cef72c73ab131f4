/*
 * Bridges local members to an external Ideas web API. User creation, administrator grants and
 * forum administration are sent as HTTP POSTs, and each POST body carries the shared activation
 * code. Role information returned by the API is reduced to its first role string and stored as an
 * IdeasUserCache record through the database. Those records are also kept in an in-memory
 * dictionary keyed by member OID, and every role check and tab decision reads them from there.
 * Each save writes both the database and that dictionary, so checks that follow an update see the
 * new role without querying again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Script.Serialization;
using ElviRa.Domain.Ideas;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
namespace ElviRa.Web.DomainServices {
    public class IdeasService : IIdeasService {
        private readonly IHTTPAgent _net;
        protected string _baseUrl;
        private readonly IDatabase _database;
        private readonly IMappingBuilder _query;
        private readonly IdeasConfig _config;
        /// <summary>
        /// Sent with every POST so the API receives the ActivationCode taken from the configured
        /// secret. The GET calls pass the secret as an argument instead.
        /// </summary>
        protected NameValueCollection _baseParams = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Per-instance cache keyed by member OID. Entries are only added or overwritten, never
        /// removed, so they live as long as this service object.
        /// </summary>
        private readonly IDictionary<string, IdeasUserCache> _userCache = new Dictionary<string, IdeasUserCache>();
        public IdeasService(IdeasConfig config, IHTTPAgent net, IDatabase database, IMappingBuilder query) {
            _database = database;
            _query = query;
            _config = config;
            _net = net;
            var baseUrl = _config.Url ?? string.Empty;
            // All endpoint URLs are built by appending relative paths such as "user/create" to
            // this base.
            _baseUrl = baseUrl.WithTrailing('/') + "api/";
            var activationCode = _config.Secret;
            _baseParams.Add("ActivationCode", activationCode);
        }
        public List<IdeaVoter> RetrieveIdeaVoters(long id) {
            string url = string.Format("{0}SimpleIdea/Voters/{1}", _baseUrl, id);
            var serializer = new JavaScriptSerializer();
            var jsonresult = _net.Get(url, _config.Secret);
            // The response text is deserialized into a JsonResponse wrapper, and only its Data
            // list is returned.
            var result = serializer.Deserialize<JsonResponse<IdeaVoter>>(jsonresult.ToString());
            return result.Data;
        }
        public List<IdeaVotedOn> RetrieveVotedOn(long userId) {
            string url = string.Format("{0}SimpleUser/VotedOn/{1}", _baseUrl, userId);
            var serializer = new JavaScriptSerializer();
            var jsonresult = _net.Get(url, _config.Secret);
            var result = serializer.Deserialize<JsonResponse<IdeaVotedOn>>(jsonresult.ToString());
            return result.Data;
        }
        /// <summary>
        /// If the API reports EMAIL_TAKEN, local members already linked to the existing Ideas user
        /// ID are looked up. With none, the result stays EMAIL_TAKEN and the caller can link that
        /// ID. With at least one, the result is ALREADY_LINKED and carries the first match's
        /// display name. Any other result is treated as success, so the response must then carry a
        /// numeric ID, or long.Parse throws.
        /// </summary>
        public CreateUserResult CreateNewIdeasUser(NewUserRequest newUserRequest) {
            var dict = IdeasCreateUserRequest(newUserRequest);
            if ((string)dict["Result"] == "EMAIL_TAKEN") {
                var idsToQuery = new ArrayList { dict["ExistingUserID"] };
                var membersForUserIds = _database.ExecuteQuery<ForumAdminMember>(new RetrieveMembersForIdeasUserIDs(idsToQuery));
                if (membersForUserIds.Count() == 0) {
                    return new CreateUserResult {
                        Result = "EMAIL_TAKEN",
                        UserID = dict["ExistingUserID"]
                    };
                }
                var retrievedFirstEntry = membersForUserIds.First();
                return new CreateUserResult {
                    Result = "ALREADY_LINKED",
                    UserID = dict["ExistingUserID"],
                    AlreadyLinkedMemberName = retrievedFirstEntry.DisplayName
                };
            }
            var ideasUserId = long.Parse(dict["ID"].ToString());
            // Only the first role in the response is kept, so a user with several roles is
            // recorded with just one of them.
            var role = GetIdeasRole((IEnumerable)dict["Roles"]);
            SaveIdeasUser(newUserRequest.MemberOID, ideasUserId, role);
            return new CreateUserResult {
                Result = "SUCCESS",
                UserID = ideasUserId
            };
        }
        /// <summary>
        /// UserType is fixed to "FA", and ForumID is sent only when the request names a forum.
        /// </summary>
        private IDictionary IdeasCreateUserRequest(NewUserRequest newUserRequest) {
            var data = new NameValueCollection(StringComparer.OrdinalIgnoreCase) {
                { "FirstName", newUserRequest.FirstName },
                {"LastName", newUserRequest.LastName},
                {"Email", newUserRequest.Email},
                {"UserType", "FA"}
            };
            if (string.IsNullOrEmpty(newUserRequest.Password)) {
                // The generated password is written back into the request object, so the caller
                // can read the password the account was actually created with.
                newUserRequest.Password = GuidPassword();
            }
            data["Password"] = newUserRequest.Password;
            if (newUserRequest.ForumOID != null) {
                data["ForumID"] = _database.ConvertOidToKey(newUserRequest.ForumOID);
            }
            // Base parameters are merged in last, which adds the activation code to the form data.
            data.Add(_baseParams);
            return _net.Post(_baseUrl + "user/create", data);
        }
        public void LinkIdeasUserToEnterpriseMember(string memberOID, long userID) {
            // A linked user is stored with a null role, so every role check returns false for it
            // until a later API call updates the role.
            SaveIdeasUser(memberOID, userID, null);
        }
        public bool IsForumAdmin(string memberOid) {
            var cache = GetIdeasUser(memberOid);
            // The role is the first role string returned by the API. For example, roles ["Forum
            // Administrator", "Ideas Administrator"] are stored as "Forum Administrator", so this
            // returns true and IsIdeasAdministrator returns false.
            return "Forum Administrator" == cache.IdeasUserRole;
        }
        public bool IsIdeasAdministrator(string memberOid) {
            var cache = GetIdeasUser(memberOid);
            return "Ideas Administrator" == cache.IdeasUserRole;
        }
        public bool CanUserCreateIdea(string memberOid) {
            var cache = GetIdeasUser(memberOid);
            var role = cache.IdeasUserRole;
            return role == "Forum Administrator" || role == "Ideas Administrator";
        }
        /// <summary>
        /// The API answers with the user's roles after the change, and those roles replace the
        /// cached role.
        /// </summary>
        public void CreateIdeasAdministrator(string memberOID) {
            var member = GetIdeasUser(memberOID);
            var url = string.Format("{0}user/{1}/createideasadministrator", _baseUrl, member.IdeasUserID);
            // A copy of the base parameters is posted, so the shared collection itself is not
            // handed to the request.
            var data = new NameValueCollection(_baseParams);
            var ideasUser = _net.Post(url, data);
            var rolesObject = ideasUser["Roles"];
            UpdateIdeasUserRole(memberOID, rolesObject);
        }
        public void RemoveIdeasAdministrator(string memberOID) {
            var retrievedIdeasUser = GetIdeasUser(memberOID);
            var ideasUrl = string.Format("{0}user/{1}/revokeideasadministrator", _baseUrl, retrievedIdeasUser.IdeasUserID);
            var ideasUser = _net.Post(ideasUrl, new NameValueCollection(_baseParams));
            var rolesObject = ideasUser["Roles"];
            UpdateIdeasUserRole(memberOID, rolesObject);
        }
        /// <summary>
        /// The OID prefix "IdeaForum:" is stripped to get the forum ID, so "IdeaForum:42" posts to
        /// "forum/42/administrators". Members linked to the returned Ideas user IDs are loaded, and
        /// every Ideas administrator is then added.
        /// </summary>
        public IEnumerable<ForumAdminMember> RetrieveAdminsForForum(string oid) {
            var forumId = oid.Replace("IdeaForum:", "");
            string url = _baseUrl + "forum/" + forumId + "/administrators";
            var idsObject = _net.Post(url, _baseParams);
            var ids = idsObject["List"] as IEnumerable;
            var members = _database.ExecuteQuery<ForumAdminMember>(new RetrieveMembersForIdeasUserIDs(ids)).ToList();
            var ideasAdmins = _database.ExecuteQuery<ForumAdminMember>(new RetrieveIdeasAdministrators()).ToList();
            // Members who are also Ideas administrators are removed by Oid before those
            // administrators are appended, so each appears once. For example, forum admins A and B
            // plus Ideas admins B and C give A, B, C.
            return members
                .Except(ideasAdmins, admin => admin.Oid)
                .Concat(ideasAdmins);
        }
        public IdeaWithValidCategories GetIdeaWithValidCategories(string ideaOid) {
            // The "Idea:" prefix is stripped from the OID to form the API's idea ID.
            var  ideaId = ideaOid.Replace("Idea:", "");
            string url = _baseUrl + "idea/" + ideaId + "/withvalidcategories";
            var ideaVertionIdeas = _net.Post(url, _baseParams);
            var categories = ideaVertionIdeas["ValidCategories"] as IEnumerable;
            var validCategories = new List<Category>();
            // Each category row must be a dictionary with an int ID and a string Name; any other
            // types make the casts throw.
            foreach (IDictionary row in categories) {
                var category = new Category {
                                                 ID = (int) row["ID"], Name = (string) row["Name"]
                                            };
                validCategories.Add(category);
            }
            return new IdeaWithValidCategories {
                                                   ValidCategories = validCategories,
                                                   CategoryID = (int) ideaVertionIdeas["CategoryID"],
                                                   IdeaOid = ideaOid
                                               };
        }
        public void UpdateCategory(string ideaOid, long categoryID) {
            var ideaId = ideaOid.Replace("Idea:", "");
            string url = _baseUrl + "idea/" + ideaId + "/updatecategory";
            var data = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            data.Add(_baseParams);
            data.Add("CategoryID", categoryID.ToString());
            var result = _net.Post(url, data);
        }
        public void AdministerForum(string memberOid, string forumOid) {
            var foundUser = GetIdeasUser(memberOid);
            // Reads IdeasUserID.Value, so the member must already have an Ideas user ID recorded.
            var url = string.Format("{0}user/{1}/Administer", _baseUrl, foundUser.IdeasUserID.Value);
            var data = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            data.Add(_baseParams);
            data.Add("ForumID", _database.ConvertOidToKey(forumOid));
            var result = _net.Post(url, data);
            var rolesObject = result["Roles"];
            UpdateIdeasUserRole(memberOid, rolesObject);
        }
        /// <summary>
        /// Re-reads the member through the cache, sets the role to the first role in the response,
        /// and saves to both the database and the cache.
        /// </summary>
        private void UpdateIdeasUserRole(string memberOid, object rolesObject) {
            var foundUser = GetIdeasUser(memberOid);
            foundUser.IdeasUserRole = GetIdeasRole((IEnumerable)rolesObject);
            SaveIdeasUser(foundUser);
        }
        public void RemoveAdministration(string forumOid, string memberOid) {
            var foundUser = GetIdeasUser(memberOid);
            // An inactive cached user is left untouched and no request is sent.
            if (!foundUser.Active) {
                return;
            }
            var ideasUserId = foundUser.IdeasUserID;
            var url = string.Format("{0}user/{1}/RemoveAdministration", _baseUrl, ideasUserId);
            var data = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            data.Add("ForumID", _database.ConvertOidToKey(forumOid));
            data.Add(_baseParams);
            var result = _net.Post(url, data);
            UpdateIdeasUserRole(memberOid, result["Roles"]);
        }
        /// <summary>
        /// Ideas administrators see all three tabs, and forum administrators see everything except
        /// the users list. Any other role, including null for unknown members, gets no tabs.
        /// </summary>
        public IdeasTabs GetVisibleTabs(string memberOid) {
            var cache = GetIdeasUser(memberOid);
            var role = cache.IdeasUserRole;
            switch (role) {
                case "Ideas Administrator":
                    return IdeasTabs.IdeasAdministrator;
                case "Forum Administrator":
                    return IdeasTabs.ForumAdministrator;
                default:
                    return IdeasTabs.None;
            }
        }
        /// <summary>
        /// A member missing from the cache is loaded and cached on first use, so later calls for
        /// the same OID never query again.
        /// </summary>
        private IdeasUserCache GetIdeasUser(string memberOid) {
            IdeasUserCache cache;
            if (!_userCache.TryGetValue(memberOid, out cache)) {
                CacheIdeasUser(cache = LoadIdeasUser(memberOid));
            }
            return cache;
        }
        /// <summary>
        /// A member with no stored row gets a new, unsaved record holding only its OID; it has a
        /// null role, so role checks on it return false.
        /// </summary>
        private IdeasUserCache LoadIdeasUser(string memberOid) {
            var retrievedUserCache = (_query.For<IdeasUserCache>().Where("Member", memberOid).Retrieve()).FirstOrDefault();
            if (retrievedUserCache == null) {
                retrievedUserCache = new IdeasUserCache();
                retrievedUserCache.MemberOid = memberOid;
            }
            return retrievedUserCache;
        }
        /// <summary>
        /// Builds a fresh record instead of updating the cached one, so this replaces whatever was
        /// cached for the member.
        /// </summary>
        private void SaveIdeasUser(string memberOid, long userID, string role) {
            var user = new IdeasUserCache {
                MemberOid = memberOid,
                IdeasUserID = userID,
                IdeasUserRole = role
            };
            SaveIdeasUser(user);
        }
        private void SaveIdeasUser(IdeasUserCache ideasUser) {
            _database.Save(ideasUser);
            CacheIdeasUser(ideasUser);
        }
        /// <summary>
        /// Overwrites any existing entry for the same member OID.
        /// </summary>
        public void CacheIdeasUser(IdeasUserCache ideasUser) {
            _userCache[ideasUser.MemberOid] = ideasUser;
        }
        /// <summary>
        /// Returns null when the role list is empty; a non-string element makes the cast throw.
        /// </summary>
        private string GetIdeasRole(IEnumerable roles) {
            return roles.Cast<string>().FirstOrDefault();
        }
        public bool IsEnabled {
            get { return _config.IsEnabled; }
        }
        /// <summary>
        /// Virtual, so a subclass can supply a different password generator.
        /// </summary>
        protected virtual string GuidPassword() {
            return Guid.NewGuid().ToString();
        }
    }
    public class NewUserRequest {
        public string Password;
        public string Email;
        public string LastName;
        public string FirstName;
        public string ForumOID;
        public string MemberOID;
    }
    public class CreateUserResult {
        public object Result;
        /// <summary>
        /// Holds the raw ExistingUserID from the API for EMAIL_TAKEN and ALREADY_LINKED results,
        /// and a long for SUCCESS.
        /// </summary>
        public object UserID;
        public object AlreadyLinkedMemberName;
    }
    /// <summary>
    /// The constructor is private, so the three static presets are the only instances; None leaves
    /// every tab hidden.
    /// </summary>
    public class IdeasTabs {
        public static IdeasTabs IdeasAdministrator = new IdeasTabs {
            ShowIdeasList = true,
            ShowForumsList = true,
            ShowUsersList = true
        };
        public static IdeasTabs ForumAdministrator = new IdeasTabs {
            ShowIdeasList = true,
            ShowForumsList = true,
            ShowUsersList = false
        };
        public static IdeasTabs None = new IdeasTabs();
        public bool ShowIdeasList { get; private set; }
        public bool ShowForumsList { get; private set; }
        public bool ShowUsersList { get; private set; }
        private IdeasTabs() { }
    }
    public class IdeaWithValidCategories {
        public string IdeaOid { get; set; }
        public int CategoryID;
        public IList<Category> ValidCategories;
    }
    public class Category {
        public string Name { get; set; }
        public int ID { get; set; }
    }
}
