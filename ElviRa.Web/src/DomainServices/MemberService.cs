/*
 * Provides member lookups, searches, follow relations, invitations and bulk member updates over
 * the asset store. Reads go through the mapping builder, which turns typed DTOs into filtered
 * queries; a few methods build raw Query2 objects and filter the returned assets in memory. Writes
 * go through the asset saver, either one asset at a time or in a batch that persists nothing until
 * Execute is called. The current member comes from the context manager, so results for "me" depend
 * on the request's member context.
 */
namespace ElviRa.Web.DomainServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static ElviRa.Services;
    using ElviRa.Utility;
    using ElviRa.Utility.Extensions;
    using ElviRa.Web.Config;
    using ElviRa.Web.Controllers;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Persistence;
    using ElviRa.Web.Util;
    using ElviRa.Web.Visibility;
    using Ambit = ElviRa.Web.Visibility.Ambit;
    using Asset = ElviRa.Asset;
    using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;
    public class MemberService : IMemberService
    {
        /// <summary>
        /// Member states are stored as bytes, so these casts let the values be written straight
        /// into the quoted filter tokens below.
        /// </summary>
        private const byte CollaboratorAssetState = (byte)MemberState.Collaborator;
        private const byte ExcludedAssetState = (byte)MemberState.Inactive;

        private readonly IDatabase _database;
        private readonly ElviRa.Retrieval.IMappingBuilder _mappingBuilder;
        private readonly ElviRa.Meta.IMetaModel _metaModel;
        private readonly IContextManager _contextManager;
        private readonly IDataRetriever _retriever;
        private readonly IAssetSaver _saver;
        private readonly IUrlHelper _urlHelper;
        private readonly ILocalizer _loc;

        /// <summary>
        /// Fetched from the meta model on every access rather than cached.
        /// </summary>
        private IAttributeDefinition _avatarAttributeDefinition
        {
            get
            {
                return _metaModel.GetAttributeDefinition("Member.Avatar");
            }
        }

        public MemberService(
            IDatabase database,
            ElviRa.Retrieval.IMappingBuilder mappingBuilder,
            ElviRa.Meta.IMetaModel metaModel,
            IContextManager contextManager,
            IDataRetriever retriever,
            IAssetSaver saver,
            IUrlHelper urlHelper,
            ILocalizer localizer)
        {
            _database = database;
            _metaModel = metaModel;
            _contextManager = contextManager;
            _mappingBuilder = mappingBuilder;
            _retriever = retriever;
            _saver = saver;
            _loc = localizer;
            _urlHelper = urlHelper;
        }

        public Models.Member CurrentlyLoggedIn()
        {
            return CurrentlyLoggedIn<Models.Member>();
        }

        public T CurrentlyLoggedIn<T>() where T : DTO, new()
        {
            return Get<T>(_contextManager.MemberContext.Token);
        }

        public Models.Member Get(string oidToken)
        {
            return Get<Models.Member>(oidToken);
        }

        /// <summary>
        /// Maps the asset with the given token onto a new T.
        /// </summary>
        private T Get<T>(string oidToken) where T : new()
        {
            return _mappingBuilder.For<T>().Retrieve(oidToken);
        }

        public Models.Login GetLoginByUsername(string username)
        {
            return _mappingBuilder.For<Models.Login>()
                .Where("Username", username)
                .Retrieve()
                .FirstOrDefault();
        }

        public Models.Member GetActiveMember(string oidToken)
        {
            return _mappingBuilder.For<Models.Member>().WhereNotClosed().Retrieve(oidToken);
        }

        public IEnumerable<Models.Member> Get(IEnumerable<string> oids)
        {
            return _mappingBuilder.For<Models.Member>()
                .Where("ID", oids.Select(token => Oid.FromToken(token, _metaModel)).ToList())
                .Retrieve();
        }

        /// <summary>
        /// Counts the InvitingMember rows returned for the filter token by enumerating the
        /// retrieved result.
        /// </summary>
        public int Count(string filter2Token)
        {
            return _mappingBuilder.For<Models.InvitingMember>()
                .Filter2Token(filter2Token)
                .Retrieve()
                .Count();
        }

        /// <summary>
        /// The URL is decoded first so that an encoded token becomes plain text. Everything after
        /// the last "oid=" is taken as the member token; for example "icon?oid=Member%3A7" decodes
        /// to "icon?oid=Member:7" and yields "Member:7". If "oid=" never occurs, the whole decoded
        /// string is used as the token.
        /// </summary>
        public string GetAvatarFromIconProxyUrl(string url)
        {
            var decodedUrl = System.Web.HttpUtility.UrlDecode(url);
            var split = decodedUrl.Split(new[] { "oid=" }, StringSplitOptions.None);
            var oidToken = split.Last();
            // A member whose Avatar is null gets the default avatar path.
            var memberOid = Get(oidToken);
            var avatarPath = Avatar(memberOid.Avatar?.Token);

            return avatarPath;
        }

        public string Avatar(string avatarOid)
        {
            return _urlHelper.Avatar(avatarOid);
        }

        public void Follow(string memberOidToken)
        {
            _database.Execute(memberOidToken, "Follow");
        }

        public void Unfollow(string memberOidToken)
        {
            _database.Execute(memberOidToken, "Unfollow");
        }

        /// <summary>
        /// Returns members whose Name or Nickname fuzzily match q, leaving out closed members,
        /// members the current member already follows, and the current member.
        /// </summary>
        public IEnumerable<T> FindMembersToFollow<T>(string q) where T : DTO, new()
        {
            return _mappingBuilder.For<T>()
                .FuzzyFind(new[] { "Name", "Nickname" }, q)
                .WhereNotClosed()
                .WhereNot("Followers", _contextManager.MemberContext)
                .WhereNot("ID", _contextManager.MemberContext)
                .Retrieve();
        }

        /// <summary>
        /// With the GuestCollaborators feature visible, a member matches if it is a collaborator in
        /// the collaborator state or if its state is not the excluded one. Otherwise, only the
        /// state test applies.
        /// </summary>
        public IEnumerable<T> FindCollaboratingMembers<T>(string searchTerm) where T : DTO, new()
        {
            var memberQuery = VisibilityExtensions.IsFeatureVisible("GuestCollaborators")
                ? string.Format("(Member.IsCollaborator='true'&Member.AssetState='{0}')|Member.AssetState!='{1}'",
                    CollaboratorAssetState,
                    ExcludedAssetState)
                : string.Format("Member.AssetState!='{0}'", ExcludedAssetState);

            return _mappingBuilder.For<T>()
                .FuzzyFind(new[]
                    { "Name", "Nickname", "Email" },
                    searchTerm)
                .Filter2Token(memberQuery)
                .Retrieve();
        }

        /// <summary>
        /// Loads the whole member and checks whether the current member's token is among its
        /// Followers.
        /// </summary>
        public bool IsFollowing(string memberOidToken)
        {
            var member = Get(memberOidToken);
            return member.Followers.Contains(_contextManager.MemberContext.Token);
        }

        public bool ConversationsHidden()
        {
            return CurrentlyLoggedIn().ConversationsHidden;
        }

        public IEnumerable<Models.InvitedMember> CreateMembersFromEmailAddress(IEnumerable<string> mailAddressCollection, string defaultRole, string project)
        {
            // ToList forces every member to be created and saved during this call; a lazy Select
            // would save again each time the result was enumerated.
            return mailAddressCollection.Select(mailAddress =>
            {
                var member = Models.InvitedMember.FromEmailAddress(mailAddress);
                member.DefaultRole = defaultRole;
                member.Projects = new[] { project };
                member.IsCollaborator = false;
                CreateMember(member);
                return member;
            })
            .ToList();
        }

        /// <summary>
        /// Addresses are handled in order, each saved before the next is checked. An address that
        /// already belongs to a member throws, and members saved for earlier addresses stay saved.
        /// </summary>
        public IEnumerable<Models.InvitedMember> CreateCollaboratorMembersFromEmailAddress(IEnumerable<string> mailAddressCollection)
        {
            return mailAddressCollection.Select(mailAddress =>
            {
                var member = Models.InvitedMember.FromEmailAddress(mailAddress);
                member.DefaultRole = "Role.Name'No Access";
                member.Projects = new string[0];
                member.IsCollaborator = true;

                if (MemberWithEmailAddressExists(mailAddress))
                {
                    throw new DataException("Collaboration'DuplicateGuestCollaboratorEmail'Message");
                }

                CreateMember(member);
                return member;
            })
            .ToList();
        }

        /// <summary>
        /// Saves the invited member and writes the momentless token of the new asset back onto the
        /// DTO, so callers can read it from the returned objects.
        /// </summary>
        private void CreateMember(Models.InvitedMember member)
        {
            Asset memberAsset = member.ToStandardAsset();
            member.OidToken = _saver.Save(memberAsset).Momentless.Token;
        }

        public bool IsAvatarVisibilitySwitchedOn()
        {
            var attributeDefinition = this._avatarAttributeDefinition;
            // The switch counts as on only when the avatar attribute is visible in the global
            // ambit.
            return attributeDefinition.IsVisible(Ambit.Global);
        }

        /// <summary>
        /// Retrieves the Email of every matching Member asset and compares the addresses in memory,
        /// ignoring case, so the cost grows with the number of members.
        /// </summary>
        public bool MemberWithEmailAddressExists(string email)
        {
            var type = _metaModel.GetAssetType("Member");
            var query = new Query2(type);
            query.Select("Email");
            query.Filter2.FromToken("Email", type);

            var members = _retriever.Retrieve(query).Assets.ToList();

            List<Asset> lookupResult = members.Where(result =>
                result.GetAttributeValue("Email").ToString().EqualsIgnoringCase(email))
                                              .ToList();
            return lookupResult.Any();
        }

        /// <summary>
        /// The callback fills in the current member's asset before the save; the same asset
        /// instance is returned afterwards.
        /// </summary>
        public Asset SaveLandingPage(Action<Asset> updateAsset)
        {
            var memberAsset = new StandardAsset(_contextManager.MemberContext);
            updateAsset(memberAsset);
            _saver.Save(memberAsset);
            return memberAsset;
        }

        /// <summary>
        /// A batch holding a single update: it sets only the member's Avatar to the image oid, and
        /// nothing is written until Execute.
        /// </summary>
        public void SetAvatar(Oid memberOid, Oid imageOid)
        {
            var batch = _saver.SaveBatch();
            var member = new StandardAsset(memberOid);
            var update = batch.SaveAsset(member);
            update.SetValue(
                member.AssetType.GetAttributeDefinition("Avatar"),
                imageOid);
            batch.Execute();
        }

        public IEnumerable<Models.FollowableMember> GetFollowedMembers()
        {
            return _mappingBuilder.For<Models.FollowableMember>()
                .Where("Followers", _contextManager.MemberContext)
                .Retrieve();
        }

        /// <summary>
        /// Picks the follower relation from the followed asset's type. Team and planning rooms use
        /// ParticipatesIn, expression spaces use FollowedSpaces, and members use Following. Because
        /// Is also matches subtypes, the first matching branch wins. Any other type throws
        /// NotSupportedException.
        /// </summary>
        public IEnumerable<Models.Conversations.Participant> GetFollowersOf(string oidToken)
        {
            Action<ElviRa.Retrieval.IMapping<Models.Conversations.Participant>> modifier; 
            var oid = oidToken.ToOid();
            if (oid.AssetType.Is(_metaModel.GetAssetType("TeamRoom")))
            {
                modifier = mapping => mapping.Where("ParticipatesIn", oidToken);
            }
            else if (oid.AssetType.Is(_metaModel.GetAssetType("PlanningRoom")))
            {
                modifier = mapping => mapping.Where("ParticipatesIn", oidToken);
            }
            else if (oid.AssetType.Is(_metaModel.GetAssetType("ExpressionSpace")))
            {
                modifier = mapping => mapping.Where("FollowedSpaces", oidToken);
            }
            else if (oid.AssetType.Is(_metaModel.GetAssetType("Member")))
            {
                modifier = mapping => mapping.Where("Following", oidToken);
            }
            else
            {
                throw new NotSupportedException(string.Format("{0} is not followable", oid.AssetType));
            }
            return GetFollowers(modifier);
        }

        /// <summary>
        /// Applies the same collaborator or state filter as the collaborator search, then the
        /// caller's relation filter. Results list the current member first and then the rest by
        /// Name.
        /// </summary>
        private IEnumerable<Models.Conversations.Participant> GetFollowers(Action<ElviRa.Retrieval.IMapping<Models.Conversations.Participant>> modifier)
        {
            var mapping = _mappingBuilder.For<Models.Conversations.Participant>()
                .Filter2Token(string.Format("(Member.IsCollaborator='true'&Member.AssetState='{0}')|Member.AssetState!='{1}'",
                    CollaboratorAssetState,
                    ExcludedAssetState));
            modifier(mapping);
            mapping.OrderBy("IsSelf", Order.Descending);
            mapping.OrderBy("Name");

            return mapping.Retrieve();
        }

        /// <summary>
        /// Only members in the given set that are not read-only, are not the current member and are
        /// not closed receive the role; the rest are skipped without an error. The batch carries
        /// the localized reason, and every change is saved together by Execute.
        /// </summary>
        public void AssignDefaultRole(OidCollection memberOids, Oid roleOid)
        {
            var batch = _saver.SaveBatch(default(SaveReason), _loc.Resolve("Link'Assign'Role"));

            _mappingBuilder.For<Models.ActionMenus.AssignDefaultRoleDto>("Member")
                .Where(s => s.Oid, memberOids)
                .Where(s => s.IsReadOnly, false)
                .Where(s => s.IsSelf, false)
                .WhereNotClosed()
                .Retrieve()
                .Do(dto => dto.DefaultRole = roleOid)
                .BatchSave(batch);
            batch.Execute();
        }

        /// <summary>
        /// Unlike AssignDefaultRole, the current member is not excluded, so they can be given the
        /// new manager too.
        /// </summary>
        public void AssignManager(OidCollection memberOids, Oid memberOid)
        {
            var batch = _saver.SaveBatch(default(SaveReason), _loc.Resolve("Link'Assign'Manager"));

            _mappingBuilder.For<Models.ActionMenus.AssignManagerDto>("Member")
                .Where(s => s.Oid, memberOids)
                .Where(s => s.IsReadOnly, false)
                .WhereNotClosed()
                .Retrieve()
                .Do(dto => dto.Manager = memberOid)
                .BatchSave(batch);
            batch.Execute();
        }

        public void AssignProjectRoleToMembers(OidCollection memberOids, Oid scopeOid, Oid roleOid)
        {
            var memberType = _metaModel.GetAssetType("Member");
            var query = new Query2(memberType);
            // $TargetAssets is bound to the given oids through the filter context, so the ID test
            // matches only those members, with the same read-only, self and closed exclusions as
            // AssignDefaultRole.
            query.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False';IsSelf='False';AssetState!='Closed'", memberType);
            query.FilterContext.Add("$TargetAssets", memberOids);

            var members = _retriever.Retrieve(query).Assets.ToList();

            // Roles are set one member at a time through the global services rather than in a
            // batch.
            foreach (var member in members)
            {
                Global.Services.SetRole(member.Oid, scopeOid, new Role(roleOid, false));
            }
        }
    }
}
