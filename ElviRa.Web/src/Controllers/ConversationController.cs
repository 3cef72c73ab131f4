/*
 * Serves the conversation stream pages, sidebars and JSON endpoints, plus the join, leave, create
 * and reply actions. Most readers build a StreamRequest, narrow it with StreamSetup according to
 * the asset type behind a stream token, page it through the stream service, and wrap each item in
 * ConversationViewModel for a view or for JSON. Sidebar lists of followed members, spaces, team
 * rooms and planning rooms start from the current member's own items. The item the stream token
 * points at is appended when it is missing from that list. Room lists are fetched only when the
 * room asset type is visible; otherwise empty sequences are used. Public static helpers build the
 * URL and localized-string dictionaries that the views and client scripts read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.ModelBuilders.Conversations;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Visibility;
using ElviRa.Localization;
using static ElviRa.Web.Global;

namespace ElviRa.Web.Controllers {
    /// <summary>
    /// Every field is readonly and set once by the constructor, so an action keeps no state on the
    /// instance between calls. Each action reads the logged-in member and visibility again when it
    /// runs.
    /// </summary>
    public class ConversationController : IceNineController {
        private readonly IMenuOptionRepository _menuOptionRepository;
        private readonly IConversationService _conversationService;
        private readonly IMemberService _memberService;
        private readonly IStreamService _streamService;
        private readonly IExpressionSpaceService _expressionSpaceService;
        private readonly IVisibilityManager _visibilityManager;
        private readonly IMetaModel _metaModel;
        private readonly ITeamRoomService _teamRoomService;
        private readonly ExpressionViewModelFactory _expressionViewModelFactory;
        private readonly IPlanningRoomService _planningRoomService;
        private readonly IAssetIconService _assetIconService;
        private readonly Util.Entities _entities;
        private readonly IUrlResolver _urlResolver;
        private readonly ILocalizerResolver _localizer;

        /// <summary>
        /// Takes every dependency from the caller and stores it as given, with no null checks. A
        /// null dependency only fails later, in the first action that uses it.
        /// </summary>
        public ConversationController(IMenuOptionRepository menuOptionRepository,
                                      IConversationService conversationService,
                                      IMemberService memberService,
                                      IStreamService streamService,
                                      IExpressionSpaceService expressionSpaceService,
                                      IVisibilityManager visibilityManager,
                                      IMetaModel metaModel,
                                      ITeamRoomService teamRoomService,
                                      ExpressionViewModelFactory expressionViewModelFactory,
                                      IPlanningRoomService planningRoomService,
                                      IAssetIconService assetIconService,
                                      Util.Entities entities,
                                      IUrlResolver urlResolver,
                                      ILocalizerResolver localizer) {
            _menuOptionRepository = menuOptionRepository;
            _conversationService = conversationService;
            _memberService = memberService;
            _streamService = streamService;
            _expressionSpaceService = expressionSpaceService;
            _visibilityManager = visibilityManager;
            _metaModel = metaModel;
            _teamRoomService = teamRoomService;
            _expressionViewModelFactory = expressionViewModelFactory;
            _planningRoomService = planningRoomService;
            _assetIconService = assetIconService;
            _entities = entities;
            _urlResolver = urlResolver;
            _localizer = localizer;
        }

        [HttpPost]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public JsonResult Join(string conversationOid) {
            _conversationService.Join(conversationOid);
            return Json(new { participants = _conversationService.GetParticipants(conversationOid) });
        }

        [HttpPost]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public JsonResult Leave(string conversationOid) {
            _conversationService.Leave(conversationOid);
            return Json(new { participants = _conversationService.GetParticipants(conversationOid) });
        }

        [HttpGet]
        public ActionResult Summary(string oidToken) {
            if(!Request.IsAjaxRequest()) {
                return RedirectToAction("Show", "Expression", new { oidToken });
            }

            var member = _memberService.CurrentlyLoggedIn();

            var request = new StreamRequest<Conversation>();
            StreamSetup(oidToken, request);

            ViewData["iconMarkup"] = _assetIconService.GetAssetIconMarkup("Conversation");
            ViewData["currentMemberOidToken"] = member.OidToken;
            ViewData["selectedStream"] = oidToken;
            // The conversation is looked up from the expression token itself, so the partial shows
            // the conversation that contains that expression.
            ViewData["conversation"] =
                new ConversationViewModel(_streamService.GetConversationByExpression(oidToken),
                                          _expressionViewModelFactory);

            ViewData["conversationSpeaker"] = new ConversationSpeakerViewModel(member);
            ViewData["strings"] = GetConversationStrings(_localizer);
            return View("detail");
        }

        [HttpGet]
        public ViewResult MyStream(StreamRequest<Conversation> request) {
            StreamSetup(string.Empty, request);

            var model =
                new MyStreamViewModelBuilder(new ConversationSpeakerViewModel(_memberService.CurrentlyLoggedIn()),
                                             _streamService, _expressionViewModelFactory, request,
                                             GetSidebarConversationsConfig()).Build();

            return View("mystream", model);
        }

        [HttpGet]
        public ViewResult App(string stream, StreamRequest<Conversation> request, bool is_in_my_stream = false) {
            var member = _memberService.CurrentlyLoggedIn();

            // When the token does not resolve to an asset type, assetType is null and the
            // visibility check is skipped.
            IAssetType assetType = GetStreamOid(stream).AssetType;
            if(assetType != null && !assetType.IsVisible()) {
                // Hidden Community and Topic types use the "Deprecated" message key, and any other
                // hidden type uses "Disabled". For example, a hidden type whose display name is
                // "Team Room" resolves "Message'Disabled'Team Room".
                bool isDeprecated = assetType.Token == "Community" || assetType.Token == "Topic";
                ViewData["errorMessage"] = _localizer.Resolve($"Message'{(isDeprecated ? "Deprecated" : "Disabled")}'{assetType.DisplayName}");
                ViewData["detailed"] = string.Empty;
                return View("Error");
            }

            // Model binding can leave request null. In that case a fresh request is used, and
            // StreamSetup gives it its only filter.
            var requestToUse = request ?? new StreamRequest<Conversation>();
            StreamSetup(stream, requestToUse);

            ViewData["currentMemberOidToken"] = member.OidToken;
            // An explicit stream token wins. Without one, the selection is the member's own token
            // when is_in_my_stream is true, and otherwise the fixed "GlobalStream:GlobalStream"
            // token.
            ViewData["selectedStream"] = stream ?? (is_in_my_stream ? member.OidToken : "GlobalStream:GlobalStream");
            ViewData["stream"] =
                _streamService.PagedStream(requestToUse)
                              .Transform(
                                  con =>
                                  new ConversationViewModel(con, _expressionViewModelFactory));

            ViewData["conversationSpeaker"] = new ConversationSpeakerViewModel(member);
            ViewData["followedMembers"] = GetFollowedMembers(stream);
            ViewData["searchTerm"] = requestToUse.SearchTerm;
            ViewData["spaces"] = GetMySpaces(stream);
            ViewData["maxUploadBytes"] = MaxUploadBytes;
            ViewData["strings"] = GetConversationStrings(_localizer);
            ViewData["footerEnabled"] = true;

            // Rooms are fetched from the service only when the TeamRoom type is visible. This
            // spares the call when the feature is off and gives the view an empty sequence instead
            // of null.
            if(_visibilityManager.IsVisible(_metaModel.GetAssetType("TeamRoom"))) {
                var teamRooms = _teamRoomService.GetAllRooms();
                ViewData["teamRooms"] = GetMyTeamRooms(stream, teamRooms.ToList<RoomDTO>());
            } else {
                ViewData["teamRooms"] = Enumerable.Empty<ExpressionTeamRoomViewModel>();
            }

            if(_visibilityManager.IsVisible(_metaModel.GetAssetType("PlanningRoom"))) {
                var planningRooms = _planningRoomService.GetAllRooms();
                ViewData["planningRooms"] = GetMyPlanningRooms(stream, planningRooms.ToList<RoomDTO>());
            } else {
                ViewData["planningRooms"] = Enumerable.Empty<ExpressionPlanningRoomViewModel>();
            }

            var conversationsEnabled = Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation"));
            ViewData["conversationsEnabled"] = conversationsEnabled;

            // Registers the "V1.Tmpl" script with the script site before the view renders, so the
            // page includes it.
            ServiceLocator.Locator.Resolve<IScriptSite>().Uses("V1.Tmpl");

            return View("index");
        }

        [HttpGet]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public ViewResult ConversationsSidebar(string concept) {
            // Builds the sidebar partial. The stream is always null here, so every helper returns
            // only the member's own members, spaces and rooms, and nothing is appended.
            var member = _memberService.CurrentlyLoggedIn();

            string stream = null;
            var request = new StreamRequest<Conversation>();
            StreamSetup(stream, request);
            var isCollaborator = member.IsCollaborator;
            var model = new ConversationSidebarViewModel();
            // Collaborators get the sidebar with its options disabled.
            model.DisableOptions = isCollaborator;
            model.FollowedMembers = GetFollowedMembers(stream);
            model.Spaces = GetMySpaces(stream);
            model.Strings = GetConversationStrings(_localizer);
            model.ConversationsEnabled = Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation"));
            // Reads the "ConversationsHiddenEnabled" configuration flag, which is false when the
            // setting is missing.
            model.ConversationsHiddenEnabled = Configuration.GetBool("ConversationsHiddenEnabled", false);
            model.ConversationsHidden = _memberService.ConversationsHidden();

            if(_visibilityManager.IsVisible(_metaModel.GetAssetType("TeamRoom"))) {
                var teamRooms = _teamRoomService.GetAllRooms();
                // The browser link depends on whether any team room exists at all, not only on
                // rooms the member has joined.
                model.ShowTeamRoomBrowser = teamRooms.Any();
                model.TeamRooms = GetMyTeamRooms(stream, teamRooms.ToList<RoomDTO>());
            } else {
                model.ShowTeamRoomBrowser = false;
                model.TeamRooms = Enumerable.Empty<ExpressionTeamRoomViewModel>();
            }

            if(_visibilityManager.IsVisible(_metaModel.GetAssetType("PlanningRoom"))) {
                var planningRooms = _planningRoomService.GetAllRooms();
                // Like the team room case, this checks all planning rooms, not only the member's
                // own.
                model.ShowPlanningRoomBrowser = planningRooms.Any();
                model.PlanningRooms = GetMyPlanningRooms(stream, planningRooms.ToList<RoomDTO>());
            } else {
                model.ShowPlanningRoomBrowser = false;
                model.PlanningRooms = Enumerable.Empty<ExpressionPlanningRoomViewModel>();
            }

            model.ConversationSpeaker = new ConversationSpeakerViewModel(member);
            model.Concept = concept;
            model.Urls = GetSidebarUrls(_urlResolver);

            ServiceLocator.Locator.Resolve<IScriptSite>().Uses("V1.Tmpl");

            return View("_conversations-sidebar", model);
        }

        [HttpGet]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public JsonResult GetConversationsData(string concept) {
            // Returns sidebar navigation as JSON rather than markup. The stream is null, so each
            // list holds only the member's own items.
            var member = _memberService.CurrentlyLoggedIn();

            string stream = null;
            var request = new StreamRequest<Conversation>();
            StreamSetup(stream, request);
            var isCollaborator = member.IsCollaborator;
            var model = new ConversationSidebarViewModel();
            var followedMembers = GetFollowedMembers(stream);
            var spaces = GetMySpaces(stream);

            model.ConversationsEnabled = Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation"));
            model.ConversationsHiddenEnabled = Configuration.GetBool("ConversationsHiddenEnabled", false);
            model.ConversationsHidden = _memberService.ConversationsHidden();

            IEnumerable<ExpressionTeamRoomViewModel> teamRooms;
            IEnumerable<ExpressionPlanningRoomViewModel> planningRooms;

            if(_visibilityManager.IsVisible(_metaModel.GetAssetType("TeamRoom"))) {
                var rooms = _teamRoomService.GetAllRooms();
                teamRooms = GetMyTeamRooms(stream, rooms.ToList<RoomDTO>());
            } else {
                teamRooms = Enumerable.Empty<ExpressionTeamRoomViewModel>();
            }

            if(_visibilityManager.IsVisible(_metaModel.GetAssetType("PlanningRoom"))) {
                var rooms = _planningRoomService.GetAllRooms();
                model.ShowPlanningRoomBrowser = rooms.Any();
                planningRooms = GetMyPlanningRooms(stream, rooms.ToList<RoomDTO>());
            } else {
                planningRooms = Enumerable.Empty<ExpressionPlanningRoomViewModel>();
            }

            // Each list is flattened into href, name and type triples, with type set to
            // "TeamRoom", "PlanningRoom" or "Member", so the client can render them all in one
            // shape. The allConversations entry links to the Conversations page under the fixed
            // text "All Conversations".
            return Json(new
                        {
                            teamRooms = teamRooms.ToList().Select(item => new { href = item.Href, name = item.Name, type = "TeamRoom" }),
                            planningRooms = planningRooms.ToList().Select(item => new { href = item.Href, name = item.Name, type = "PlanningRoom" }),
                            members = followedMembers.ToList().Select(item => new { href = item.Href, name = item.Name, type = "Member" }),
                            allConversations = new { href = _urlResolver.PagePath("Conversations"), name = "All Conversations" }
                        });
        }

        /// <summary>
        /// Bundles URLs and strings into one anonymous object for MyStreamViewModelBuilder. It is
        /// typed dynamic, so member names are only checked at run time.
        /// </summary>
        private dynamic GetSidebarConversationsConfig() {
            return new { urls = GetConversationUrls(_urlResolver), strings = GetConversationStrings(_localizer) };
        }

        /// <summary>
        /// Being public and static, this needs no controller instance. Its six URLs also appear,
        /// under the same key names, in GetSidebarUrls, so a route change has to be made in both
        /// places.
        /// </summary>
        public static dynamic GetConversationUrls(IUrlResolver urlResolver) {
            return
                new
                {
                    mentionSearchUrl = urlResolver.MvcAction("search", "mention", null),
                    mentionBaseAssetUrl = urlResolver.MvcAction("ThreadedBaseAsset",
                                                                "mention", null),
                    mentionMemberUrl = urlResolver.MvcAction("ThreadedMember",
                                                             "mention", null),
                    createUrl = urlResolver.MvcAction("create", "conversation",
                                                      null),
                    replyUrl = urlResolver.MvcAction("ThreadedReply",
                                                     "conversation", null),
                    removeUrl = urlResolver.MvcAction("remove", "expression",
                                                      null)
                };
        }

        /// <summary>
        /// Keys are the names the client code looks up. Values are resolved through the given
        /// localizer on each call. The entries keyed "Link'Follow'Space" and "Link'Unfollow'Space"
        /// repeat FollowText and UnfollowText under their resource key names. The collection
        /// initializer calls Add, so adding a key that is already present throws ArgumentException
        /// when this method runs.
        /// </summary>
        public static IDictionary<string, string> GetConversationStrings(ILocalizerResolver localizer) {
            return new Dictionary<string, string>
                   {
                       {"MentionPrompt", localizer.Resolve("Mention'Prompt")},
                       {"ShareText", localizer.Resolve("Link'Expression'Share")},
                       {"FollowText", localizer.Resolve("Link'Follow'Space")},
                       {"UnfollowText", localizer.Resolve("Link'Unfollow'Space")},
                       {"SubscribersTitle", localizer.Resolve("Title'Expression'Subscribers")},
                       {"RepliesTitle", localizer.Resolve("Title'Expression'Replies")},
                       {"ReplyTitle", localizer.Resolve("Title'Expression'Reply")},
                       {"RemoveText", localizer.Resolve("Button'Remove")},
                       {"JoinConversationText", localizer.Resolve("Link'Expression'Join")},
                       {"LeaveConversationText", localizer.Resolve("Link'Expression'Leave")},
                       {"ContinueConversationText", localizer.Resolve("Button'ContinueConversation")},
                       {"noResults", localizer.Resolve("Title'No Results To Display")},
                       {"inviteGuest", localizer.Resolve("Message'Invite external member")},
                       {"startConversation", localizer.Resolve("Title'Expression'StartConversation")},
                       {"Cancel", localizer.Resolve("Cancel") },
                       {"Conversations", localizer.Resolve("Plural'Conversation")},
                       {"Spaces", localizer.Resolve("Plural'ExpressionSpace")},
                       {"Members", localizer.Resolve("Plural'Member")},
                       {"TeamRooms", localizer.Resolve("Plural'TeamRoom")},
                       {"PlanningRooms", localizer.Resolve("Plural'PlanningRoom")},
                       {"Subscribed",localizer.Resolve("Conversations'StreamFilter'Mine")},
                       {"Link'Follow'Space",localizer.Resolve("Link'Follow'Space")},
                       {"Link'Unfollow'Space",localizer.Resolve("Link'Unfollow'Space")},
                       {"Pinned", localizer.Resolve("Pinned")},
                       {"Joined", localizer.Resolve("Joined")},
                       {"AllConversations", localizer.Resolve("Title'Expression'GlobalStream")},
                       {"AddImage", localizer.Resolve("Link'Expression'AddImage")}
                   };
        }

        /// <summary>
        /// The "subscriptions" entry is the same ThreadedStream action as "allConversations" with
        /// the route value mine=true. Adding a duplicate key here would also throw at run time.
        /// </summary>
        public static IDictionary<string, string> GetSidebarUrls(IUrlResolver urlResolver) {
            return new Dictionary<string, string>
                   {
                       { "conversationsPage", urlResolver.PagePath("Conversations") },
                       { "allConversations", urlResolver.MvcAction("ThreadedStream", "conversation", null) },
                       { "subscriptions", urlResolver.MvcAction("ThreadedStream", "conversation", new { mine = true }) },
                       { "spaceList", urlResolver.MvcAction("List", "ExpressionSpace", null) },
                       {"teamRoomsList",urlResolver.MvcAction("ConversationsTeamRoomList","TeamRoom",null)},
                       {"planningRoomsList",urlResolver.MvcAction("ConversationsPlanningRoomList","PlanningRoom",null)},
                       {"mentionSearchUrl", urlResolver.MvcAction("search", "mention", null)},
                       {"mentionBaseAssetUrl", urlResolver.MvcAction("ThreadedBaseAsset", "mention", null)},
                       {"mentionMemberUrl", urlResolver.MvcAction("ThreadedMember", "mention", null)},
                       {"createUrl", urlResolver.MvcAction("create", "conversation", null)},
                       {"replyUrl", urlResolver.MvcAction("ThreadedReply", "conversation", null)},
                       {"removeUrl", urlResolver.MvcAction("remove", "expression", null)},
                       {"findMembersToInviteUrl", urlResolver.MvcAction("FindCollaboratingMembersToInvite", "Member", null) }
                   };
        }

        /// <summary>
        /// Starts from the members the current user follows. Example: the user follows A and B, and
        /// stream is the token of member C. C is not in the list, so C is looked up and the result
        /// is A, B, C. If stream is B's token, the list is returned unchanged.
        /// </summary>
        private IEnumerable<FollowedMemberViewModel> GetFollowedMembers(string stream) {
            var avatarsEnabled = _memberService.IsAvatarVisibilitySwitchedOn();

            var followedMembers =
                _memberService.GetFollowedMembers().Select(
                    followableMember => new FollowedMemberViewModel(followableMember, avatarsEnabled)).ToList();

            var streamOid = GetStreamOid(stream);
            // IsNull is tested first, so AssetType is never read on a null Oid. A token of any
            // other asset type, or one already in the list, returns the followed list as it is.
            if(streamOid.IsNull || !streamOid.AssetType.Is(_metaModel.GetAssetType("Member")) ||
               followedMembers.Any(t => t.OidToken == stream)) {
                return followedMembers;
            }

            var memberOnAStream = _memberService.Get(stream);
            // When the member lookup returns null, the followed list is returned without the extra
            // entry.
            IEnumerable<FollowedMemberViewModel> result = memberOnAStream == null ? followedMembers :
                                                              followedMembers.Concat(new List<FollowedMemberViewModel> { new FollowedMemberViewModel(new FollowableMember(memberOnAStream), avatarsEnabled) });
            return result;

        }

        /// <summary>
        /// Works the same way as GetFollowedMembers, for the member's spaces. A space token that is
        /// not among the member's spaces is fetched and appended, unless GetSpace returns null.
        /// </summary>
        private IEnumerable<ExpressionSpaceViewModel> GetMySpaces(string stream) {
            var expressionSpaces =
                _expressionSpaceService.GetMySpaces().Select(
                    space => new ExpressionSpaceViewModel(space)).ToList();

            var streamOid = GetStreamOid(stream);
            if(streamOid.IsNull || !streamOid.AssetType.Is(_metaModel.GetAssetType("ExpressionSpace")) ||
               expressionSpaces.Any(t => t.OidToken == stream)) {
                return expressionSpaces;
            }

            var spaceOnAStream = _expressionSpaceService.GetSpace(stream);
            return spaceOnAStream == null ? expressionSpaces : expressionSpaces.Concat(new List<ExpressionSpaceViewModel> { new ExpressionSpaceViewModel(spaceOnAStream) });

        }

        /// <summary>
        /// Keeps only rooms where IsParticipant is set. ToList returns a new list, so callers can
        /// append to it without changing the caller's full room list.
        /// </summary>
        private IList<RoomDTO> GetParticipantRoomsFromList(IEnumerable<RoomDTO> roomList) {
            return roomList.Where(room => room.IsParticipant).ToList();
        }

        /// <summary>
        /// Returns the first room whose token matches exactly, or null when there is none.
        /// </summary>
        private RoomDTO GetRoomFromList(string roomOid, IEnumerable<RoomDTO> roomList) {
            return roomList.FirstOrDefault(room => room.OidToken == roomOid);
        }

        /// <summary>
        /// Converts the rooms once with ToList, so enumerating the result again does not rebuild
        /// the view models.
        /// </summary>
        private IEnumerable<ExpressionTeamRoomViewModel> ConvertTeamRoomsToViewModels(IEnumerable<RoomDTO> rooms) {
            return rooms.Select(room => new ExpressionTeamRoomViewModel(room)).ToList();
        }

        private IEnumerable<ExpressionPlanningRoomViewModel> ConvertPlanningRoomsToViewModels(IEnumerable<RoomDTO> rooms) {
            return rooms.Select(room => new ExpressionPlanningRoomViewModel(room)).ToList();
        }

        /// <summary>
        /// Example: allTeamRooms holds A, which the member joined, and B, which the member did not.
        /// A stream token of B gives A, B. A token of C that is missing from allTeamRooms is
        /// fetched through GetRoom(C). If that returns null, the result is just A. A token that is
        /// not a team room gives just A.
        /// </summary>
        private IEnumerable<ExpressionTeamRoomViewModel> GetMyTeamRooms(string stream, IList<RoomDTO> allTeamRooms) {
            var myTeamRooms = GetParticipantRoomsFromList(allTeamRooms);

            var streamOid = GetStreamOid(stream);
            if (streamOid.IsNull || !streamOid.AssetType.Is(_metaModel.GetAssetType("TeamRoom"))) {
                return ConvertTeamRoomsToViewModels(myTeamRooms);
            }

            // A room the member already participates in is not added a second time. The shared
            // list is tried first, and the service is called only as a fallback.
            if (myTeamRooms.Count(t => t.OidToken == stream) == 0) {
                RoomDTO roomToAdd = GetRoomFromList(stream, allTeamRooms);
                if (roomToAdd != null) {
                    myTeamRooms.Add(roomToAdd);
                    return ConvertTeamRoomsToViewModels(myTeamRooms);
                }

                roomToAdd = _teamRoomService.GetRoom(stream);
                if (roomToAdd != null) {
                    myTeamRooms.Add(roomToAdd);
                    return ConvertTeamRoomsToViewModels(myTeamRooms);
                }
            }
            return ConvertTeamRoomsToViewModels(myTeamRooms);
        }

        /// <summary>
        /// Works the same way as GetMyTeamRooms, for planning rooms. A planning room token first
        /// checks the member's own rooms, then the full list, then _planningRoomService.GetRoom.
        /// The room is appended only when one of these finds it.
        /// </summary>
        private IEnumerable<ExpressionPlanningRoomViewModel> GetMyPlanningRooms(string stream, IList<RoomDTO> allPlanningRooms) {
            var myPlanningRooms = GetParticipantRoomsFromList(allPlanningRooms);

            var streamOid = GetStreamOid(stream);
            if (streamOid.IsNull || !streamOid.AssetType.Is(_metaModel.GetAssetType("PlanningRoom"))) {
                return ConvertPlanningRoomsToViewModels(myPlanningRooms);
            }

            if (myPlanningRooms.Count(t => t.OidToken == stream) == 0) {
                RoomDTO roomToAdd = GetRoomFromList(stream, allPlanningRooms);
                if (roomToAdd != null) {
                    myPlanningRooms.Add(roomToAdd);
                    return ConvertPlanningRoomsToViewModels(myPlanningRooms);
                }

                roomToAdd = _planningRoomService.GetRoom(stream);
                if (roomToAdd != null) {
                    myPlanningRooms.Add(roomToAdd);
                    return ConvertPlanningRoomsToViewModels(myPlanningRooms);
                }
            }
            return ConvertPlanningRoomsToViewModels(myPlanningRooms);
        }

        /// <summary>
        /// All five type tests are computed first, and the if chain then applies the first one that
        /// matches, in the order space, team room, planning room, member, expression. Any other
        /// case, including Oid.Null, gives the member's own stream.
        /// </summary>
        private void StreamSetup(string stream, IStreamRequest<Conversation> request) {
            var streamOid = GetStreamOid(stream);

            bool expressionSpace = !streamOid.IsNull && streamOid.AssetType.Is(_metaModel.GetAssetType("ExpressionSpace"));
            bool teamRoom = !streamOid.IsNull && streamOid.AssetType.Is(_metaModel.GetAssetType("TeamRoom"));
            bool planningRoom = !streamOid.IsNull && streamOid.AssetType.Is(_metaModel.GetAssetType("PlanningRoom"));
            bool member = !streamOid.IsNull && streamOid.AssetType.Is(_metaModel.GetAssetType("Member"));
            bool expression = !streamOid.IsNull && streamOid.AssetType.Is(_metaModel.GetAssetType("Expression"));

            if (expressionSpace)
                SpaceStream(stream, request);
            else if (teamRoom)
                TeamRoomStream(stream, request);
            else if (planningRoom)
                PlanningRoomStream(stream, request);
            else if (member)
                MemberStream(stream, request);
            else if (expression)
                ExpressionStream(stream, request);
            else
                MyStream(request);
        }

        /// <summary>
        /// A failed parse is turned into Oid.Null, so callers branch on IsNull instead of handling
        /// a parse failure.
        /// </summary>
        private Oid GetStreamOid(string stream) {
            Oid streamOid;
            if (!Oid.TryFromToken(stream, _metaModel, out streamOid)) streamOid = Oid.Null;
            return streamOid;
        }

        private void MyStream(IStreamRequest<Conversation> request) {
            // Applies the member's own stream filter. This is the default when no typed token
            // matched.
            request.MyStream();
            return;
        }

        private void SpaceStream(string oidToken, IStreamRequest<Conversation> request) {
            // This wrapper and the four that follow each apply exactly one filter method to the
            // request, keyed by the raw token string rather than the parsed Oid.
            request.InSpace(oidToken);
        }

        private void TeamRoomStream(string oidToken, IStreamRequest<Conversation> request) {
            request.InTeamRoom(oidToken);
        }

        private void PlanningRoomStream(string oidToken, IStreamRequest<Conversation> request) {
            request.InPlanningRoom(oidToken);
        }

        private void MemberStream(string oidToken, IStreamRequest<Conversation> request) {
            // A member token filters to conversations involving that member, not to ones in a
            // container.
            request.Involving(oidToken);
        }

        private void ExpressionStream(string oidToken, IStreamRequest<Conversation> request) {
            // An expression token filters to the single conversation containing that expression.
            request.InConversationContainingExpression(oidToken);
        }

        [HttpGet]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public JsonResult Thread(string conversationOid) {
            var expressions = _streamService.Thread(conversationOid);
            var conversations = expressions.Select(e => new ConversationReplyViewModel(e));
            return Json(conversations, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public JsonResult Create(CandidateExpression expression) {
            // The conversation is stored first and then read back by expression.BelongsToID, so
            // the response reflects what the service saved.
            _conversationService.AddConversation(expression);
            var conversation = _conversationService.GetConversation<Conversation>(expression.BelongsToID);
            var viewModel = new ConversationViewModel(conversation, _expressionViewModelFactory);
            return Json(viewModel);
        }

        [HttpPost]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public JsonResult ThreadedReply(CandidateReplyExpression reply) {
            // The reply has to be added before GetExpression reads it back by reply.OidToken.
            _conversationService.AddThreadedReply(reply);
            var expression = _conversationService.GetExpression(reply.OidToken);
            var viewModel = new ConversationReplyViewModel(expression);
            return Json(viewModel);
        }

        [HttpPost]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public void SaveRecentStream(string streamOidToken) {
            // A token that does not parse becomes Oid.Null and is ignored. Otherwise the stored
            // value is the parsed Oid's Token, not the raw input string.
            var recentStreamOid = GetStreamOid(streamOidToken);
            if( recentStreamOid != Oid.Null) {
                _entities.UserSettings.RecentStream = recentStreamOid.Token;
            }
        }
        [AllowCollaboratorAccess(true)]
        public JsonResult ThreadedStream(string oid, StreamRequest<Conversation> request) {
            if(!string.IsNullOrWhiteSpace(oid)) {
                var decoded = Helper.ToOid(oid);
                IAssetType memberType = _metaModel.GetAssetType("Member");
                IAssetType baseAssetType = _metaModel.GetAssetType("BaseAsset");
                // The Member test comes first, so a token passing both tests is filtered by
                // involvement. A BaseAsset token that is not a member filters to conversations
                // mentioning it. Any other type adds no filter.
                if(decoded.AssetType.Is(memberType)) {
                    request.Involving(oid);
                } else if(decoded.AssetType.Is(baseAssetType)) {
                    request.Mentions(oid);
                }
            }

            var results = _streamService.PagedStream(request);

            var transformed = results.Transform(
                convo => new ConversationViewModel(convo, _expressionViewModelFactory));

            return Json(transformed, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [AllowCollaboratorAccess(isCollaborator: true)]
        public ViewResult Lite(string member, string stream) {
            var conversationSpeaker = _memberService.CurrentlyLoggedIn();

            var request = new StreamRequest<Conversation>();

            // GetStreamOid returns Oid.Null for a null or unparseable stream token.
            Oid streamOid = GetStreamOid(stream);

            bool expressionSpace = !streamOid.IsNull && streamOid.AssetType.Is(_metaModel.GetAssetType("ExpressionSpace"));
            bool expression = !streamOid.IsNull && streamOid.AssetType.Is(_metaModel.GetAssetType("Expression"));
            // The member's spaces are fetched whatever the stream is, because the view always
            // lists them.
            var spaces = _expressionSpaceService.GetMySpaces().ToList();

            if(expressionSpace)
                SpaceStream(stream, request);
            else if(expression)
                ExpressionStream(stream, request);
            else {
                // Any other token, including null, shows conversations involving the logged-in
                // member. The selected stream is then set to "GlobalStream:MyStream".
                MemberStream(conversationSpeaker.OidToken, request);
                stream = "GlobalStream:MyStream";
            }

            ViewData["currentMemberOidToken"] = conversationSpeaker.OidToken;
            ViewData["selectedStream"] = stream;
            ViewData["stream"] =
                _streamService.PagedStream(request).Transform(
                    con => new ConversationViewModel(con, _expressionViewModelFactory));
            ViewData["conversationSpeaker"] = new ConversationSpeakerViewModel(conversationSpeaker);
            ViewData["spaces"] = spaces.Select(space => new ExpressionSpaceLiteViewModel(space));
            ViewData["strings"] = GetConversationStrings(_localizer);
            ViewData["searchTerm"] = "";
            ViewData["footerEnabled"] = true;
            var conversationsEnabled = Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation"));
            ViewData["conversationsEnabled"] = conversationsEnabled;
            // Unlike App, this view receives its own app chrome model built from the menu option
            // repository.
            ViewData["app_chrome"] = new AppChromeViewModel(_menuOptionRepository);

            return View("lite");
        }
    }
}
