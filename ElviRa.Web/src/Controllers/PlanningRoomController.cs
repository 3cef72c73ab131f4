/*
 * Serves the planning room pages and the AJAX endpoints behind them: creating, editing, deleting
 * and showing rooms, choosing a mascot, installing, ordering and activating panels, managing
 * members and streaming conversations. Actions marked with EstablishRoomContext read their room
 * from _contextManager.RoomContext rather than from their own arguments. Where
 * RequiresRightForRoom also appears, the Order values of 1 and 2 run the context filter before the
 * EditRoom check. Room records are loaded as PlanningRoomDTO and mapped to
 * PlanningRoomSummaryViewModel. Views read their data from ViewData by key name, so renaming a key
 * means changing the view as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers.FilterAttributes;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.PlanningRoom;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Panels;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// The license requirement is declared on the class, so it applies to every action below.
    /// </summary>
    [RequiresLicensedAssetType("PlanningRoom")]
    public class PlanningRoomController : IceNineController
    {
        private readonly IPlanningRoomService _planningRoomService;
        private readonly IContextManager _contextManager;

        private readonly IProjectFilterService _projectFilterService;
        private readonly IDatabase _database;
        private readonly ISecurityProvider _securityProvider;
        private readonly RoomModelBuilder _roomModelBuilder;
        private readonly IUrlHelper _urlHelper;
        private readonly StreamService _streamService;
        private readonly ExpressionViewModelFactory _expressionViewModelFactory;
        private readonly IMemberService _memberService;
        private readonly IAnalytics _analytics;

        private readonly ILocalizer _localizer;
        private readonly IResolveEpicTreeGadgetPath _epicTreeGadgetPathResolver;
        private readonly IMenuOptionRepository _menuOptionRepository;
        private readonly IUserSettingsService _userSettingsService;
        private readonly FeatureToggles _features;

        /// <summary>
        /// Every dependency is injected and stored unchanged. The actions share these instances and
        /// keep no other state between calls.
        /// </summary>
        public PlanningRoomController(IContextManager contextManager, IProjectFilterService projectFilterService, IPlanningRoomService planningRoomService, 
            IDatabase database, ISecurityProvider securityProvider, RoomModelBuilder roomModelBuilder, IUrlHelper urlHelper,
            StreamService streamService, ExpressionViewModelFactory expressionViewModelFactory, IMemberService memberService, IAnalytics analytics, ILocalizer localizer,
            IResolveEpicTreeGadgetPath epicTreeGadgetPathResolver, IMenuOptionRepository menuOptionRepository, IUserSettingsService userSettingsService, FeatureToggles features)
        {
            _contextManager = contextManager;
            _projectFilterService = projectFilterService;
            _planningRoomService = planningRoomService;
            _database = database;
            _securityProvider = securityProvider;
            _roomModelBuilder = roomModelBuilder;
            _urlHelper = urlHelper;
            _streamService = streamService;
            _expressionViewModelFactory = expressionViewModelFactory;
            _memberService = memberService;
            _analytics = analytics;
            _localizer = localizer;
            _epicTreeGadgetPathResolver = epicTreeGadgetPathResolver;
            _menuOptionRepository = menuOptionRepository;
            _userSettingsService = userSettingsService;
            _features = features;
        }
        
        public ActionResult New()
        {
            // A null scope token is stored when no primary scope context is set, so the new-room
            // form starts without a project.
            var scopeOidToken = _contextManager.PrimaryScopeContext.IsNull ? null : _contextManager.PrimaryScopeContextToken;
            ViewData["planningRoomSummary"] = new PlanningRoomSummaryViewModel(){ScopeOid = scopeOidToken};
            return WithScriptSite(PartialView("New"));
        }

        public ActionResult Lobby()
        {
            return View("lobby");
        }

        public ActionResult Dropdowns(string project, string program, string schedule, string strategicTheme, bool? showClosed)
        {
            // A missing showClosed counts as false: null gives false, and only an explicit true
            // includes closed items.
            var includeClosed = showClosed.HasValue && showClosed.Value;

            // Programs are loaded only when the "ScopeLabel" asset type is visible. When the query
            // argument is null, the current selection falls back to the filter stored in
            // _projectFilterService. An empty string is not null, so it does not fall back.
            if ("ScopeLabel".IsAssetTypeVisible())
            {
                ViewData["programs"] = _planningRoomService.LoadPrograms(project, includeClosed);
                ViewData["currentProgram"] = program ?? _projectFilterService.ProgramFilter;
            }

            // Schedules are loaded only when this feature is visible. Strategic themes below are
            // always loaded.
            if ("ContextTreeScheduleFilter".IsFeatureVisible())
            {
                ViewData["schedules"] = _planningRoomService.LoadSchedules(project, includeClosed);
                ViewData["currentSchedule"] = schedule ?? _projectFilterService.ScheduleFilter;
            }

            ViewData["strategicThemes"] = _planningRoomService.LoadStrategicThemes(project, includeClosed);
            ViewData["currentStrategicTheme"] = strategicTheme ?? _projectFilterService.StrategicThemeFilter;

            return PartialView();
        }

        public ActionResult ConfirmDelete(string oid)
        {
            // This action has no EstablishRoomContext, so the room is loaded from the oid argument
            // instead of from the room context.
            ViewData["planningRoomSummary"] = CreateSummaryViewModelFromContext(oid);
            return WithScriptSite(View("ConfirmDelete"));
        }

        public ActionResult Delete(string oid)
        {
            // The oid string is converted with Helper.ToOid before deletion. The caller gets an
            // empty body back and no confirmation data.
            var roomToken = Helper.ToOid(oid);
            _planningRoomService.Delete(roomToken);

            return new EmptyResult();
        }

        /// <summary>
        /// The id argument is not read in the body. The room comes from RoomContext, which the
        /// Order 1 attribute sets before the Order 2 right check.
        /// </summary>
        [EstablishRoomContext("PlanningRoom", "id", Order = 1), RequiresRightForRoom("EditRoom", Order = 2)]
        public ActionResult Edit(string id)
        {
            ViewData["room"] = _database.FindById<PlanningRoomDTO>(_contextManager.RoomContext.Token);

            return View("Edit");
        }

        [HttpGet, EstablishRoomContext("PlanningRoom", "id")]
        public PartialViewResult ConfigureMascot(string id)
        {
            // The summary is built first because the mascot view model needs its MascotOid.
            var room = CreatePlanningRoomSummaryViewModelFromContext();
            ViewData["planningRoomSummary"] = room;
            // MascotViewModel takes the room's current mascot and the flag true. Its image URLs
            // are built through _urlHelper.
            ViewData["planningRoomMascot"] = new MascotViewModel(room.MascotOid, true).WithImageUrlsBuiltBy(_urlHelper);

            return PartialView();
        }

        [HttpPost, EstablishRoomContext("PlanningRoom", "id")]
        public ActionResult AssignMascot(string imageOidToken)
        {
            // The action has no id parameter, so the room comes from the established context and
            // only the chosen image token comes from the request.
            _planningRoomService.AssignMascot(_contextManager.RoomContext, imageOidToken);
            return new EmptyResult();
        }

        [HttpGet, EstablishRoomContext("PlanningRoom", "id")]
        public ActionResult ConfigureProperties(string id)
        {
            ViewData["planningRoomSummary"] = CreatePlanningRoomSummaryViewModelFromContext();
            return WithScriptSite(View("ConfigureProperties"));
        }

        /// <summary>
        /// Loads the context room and copies its fields into a summary. Name becomes Title, and
        /// Project becomes ScopeOid. The result matches CreateSummaryViewModelFromContext; only the
        /// source of the token differs.
        /// </summary>
        private PlanningRoomSummaryViewModel CreatePlanningRoomSummaryViewModelFromContext()
        {
            var planningRoom = _database.FindById<PlanningRoomDTO>(_contextManager.RoomContext.Token);
            return new PlanningRoomSummaryViewModel
                       {
                           Oid = planningRoom.Oid,
                           Title = planningRoom.Name,
                           ProgramOid = planningRoom.Program,
                           ScheduleOid = planningRoom.Schedule,
                           ScopeOid = planningRoom.Project,
                           MascotOid = planningRoom.MascotOid,
                           Description = planningRoom.Description,
                           StrategicThemeOid = planningRoom.StrategicTheme,
                       };
        }

        [HttpPost] // cannot prepend route ID since we don't know it at this point in time; page will be redirected to new folder though so it will fully qualify on next request
        public JsonResult Create(PlanningRoomDTO planningRoom)
        {
            // Save returns the new room's token. Its Key becomes the id route value of the Show
            // URL, and the client gets that URL as a JSON string rather than the room itself.
            var roomToken = planningRoom.Save();
            return new JsonResult
                       {
                           Data = Url.Action("Show", new {id = roomToken.Key.ToString()})
                       };
        }

        [HttpGet]
        public ActionResult Hover(string oid)
        {
            // FindByIdIncludingDeleted lets a hover still render for a room that has been deleted.
            ViewData["assetHover"] = _database.FindByIdIncludingDeleted<PlanningRoomHoverViewModel>(oid);
            return PartialView();
        }

        /// <summary>
        /// Despite its name, this loads the room by the oidToken argument and does not use
        /// RoomContext.
        /// </summary>
        private PlanningRoomSummaryViewModel CreateSummaryViewModelFromContext(string oidToken)
        {
            var planningRoom = _database.FindById<PlanningRoomDTO>(oidToken);
            return new PlanningRoomSummaryViewModel()
            {
                Oid = planningRoom.Oid,
                Title = planningRoom.Name,
                ProgramOid = planningRoom.Program,
                ScheduleOid = planningRoom.Schedule,
                ScopeOid = planningRoom.Project,
                Description = planningRoom.Description,
                MascotOid = planningRoom.MascotOid,
                StrategicThemeOid = planningRoom.StrategicTheme
            };
        }

        [EstablishRoomContext("PlanningRoom", "id")]
        public ActionResult Show(string id)
        {
            // The room token is captured once and reused for the participant list, the panel
            // lookups and the Rooms2 link.
            var roomToken = _contextManager.RoomContext.Token;
            // The first-visit check is made here, before the Visit call at the end of this action.
            // Keep this order.
            ViewData["firstTime"] = _planningRoomService.CheckForFirstVisit();
            ViewData["roomSummary"] = CreatePlanningRoomSummaryViewModelFromContext();
            ViewData["ownerList"] = _roomModelBuilder.Owners(_planningRoomService.GetParticipantsList(roomToken));
            // isEditable is false whenever there is no primary scope, and HasRight is then never
            // called because && short-circuits.
            ViewData["isEditable"] = !_contextManager.PrimaryScopeContext.IsNull && _securityProvider.HasRight("EditRoom", _contextManager.PrimaryScopeContext);
            ViewData["conversationSpeaker"] = new ConversationSpeakerViewModel(_memberService.CurrentlyLoggedIn());
            // The client reads these options as one object. Active panels are kept per room and
            // per member, so the member key is cast to int to match SetUserActivePanels.
            ViewData["roomOptions"] = new
            {
                ActivePanels = _planningRoomService.GetActivePanels(roomToken, (int)_contextManager.MemberContext.Key),
                InstalledPanels = _planningRoomService.GetInstalledPanels(roomToken),
                HeaderExpanded = _planningRoomService.GetHeaderExpandedFilter(),
                IsNewBoardEnabled = _features.IsNewBoardEnabled
            };

            ViewData["analyticsViewable"] = _analytics.IsEnabled;
            // The dictionary keys are the names the client script looks up. Each value is the
            // localized text for the resource name passed to Resolve.
            ViewData["strings"] = new Dictionary<string, string>
            {
                {"MentionPrompt", _localizer.Resolve("Mention'Prompt")},
                {"ShareText", _localizer.Resolve("Link'Expression'Share")},
                {"FollowText", _localizer.Resolve("Link'Follow'Space")},
                {"UnfollowText", _localizer.Resolve("Link'Unfollow'Space")},
                {"SubscribersTitle", _localizer.Resolve("Title'Expression'Subscribers")},
                {"RepliesTitle", _localizer.Resolve("Title'Expression'Replies")},
                {"ReplyTitle", _localizer.Resolve("Title'Expression'Reply")},
                {"RemoveText", _localizer.Resolve("Button'Remove")},
                {"JoinConversationText", _localizer.Resolve("Link'Expression'Join")},
                {"LeaveConversationText", _localizer.Resolve("Link'Expression'Leave")},
                {"ContinueConversationText", _localizer.Resolve("Button'ContinueConversation")},
                {"noResults", _localizer.Resolve("Title'No Results To Display")},
                {"inviteGuest", _localizer.Resolve("Message'Invite external member")},
                {"startConversation", _localizer.Resolve("Title'Expression'StartConversation")},
                {"Cancel", _localizer.Resolve("Cancel")},
                {"AddImage", _localizer.Resolve("Link'Expression'AddImage")}
            };

            ViewData["GridGadgetPath"] = _epicTreeGadgetPathResolver.GetPath("PlanningRoom");
            ViewData["UseClassicEpicTree"] = _userSettingsService.UseClassicEpicTree;
            // The app chrome is built from the injected menu option repository.
            ViewData["app_chrome"] = new AppChromeViewModel(_menuOptionRepository);

            // These three values feed the link to the Rooms2 version of this room. It is shown
            // only when the user's PortfolioRooms2 experimental feature is enabled.
            ViewData["portfolioRooms2Viewable"] = _userSettingsService.ExperimentalFeatures.PortfolioRooms2.enabled;
            ViewData["goToRooms2"] = _localizer.Resolve("Rooms2'GoTo'Btn");
            // The room token is appended to the path through string concatenation, which uses its
            // string form.
            ViewData["rooms2Url"] = new V1Url("~/Rooms2.mvc/room/" + roomToken);

            // Visit is called last, after every value above has been read, including the
            // first-visit flag.
            _planningRoomService.Visit();

            return View("Show");
        }

        [HttpGet, EstablishRoomContext("PlanningRoom", "id")]
        public ActionResult ConfigurePanels(string id)
        {
            // Here the panel configuration is fetched by the id string. The view also gets the
            // same id so that later panel calls can name the room.
            ViewData["planningRoomOid"] = id;

            var roomConfig = _planningRoomService.GetRoomConfiguration(id);
            var panelInstallationModel = new PanelInstallationViewModel(roomConfig, _localizer);

            ViewData["panelInstallation"] = panelInstallationModel;

            ViewData["analyticsViewable"] = _analytics.IsEnabled;

            return WithScriptSite(View("ConfigurePanels"));
        }

        [HttpPost, EstablishRoomContext("PlanningRoom", "id", Order = 1), RequiresRightForRoom("EditRoom", Order = 2)]
        public JsonResult InstallPanel(string id, string panelType)
        {
            // The panel is installed first. The panel type and room configuration are then
            // fetched, so the returned available-panel entry reflects the room after the install.
            PanelInstance installedPanel =_planningRoomService.InstallPanel(id, panelType);

            // new panel
            var installedPanelType = _planningRoomService.GetPanelType(id, panelType);
            var roomConfig = _planningRoomService.GetRoomConfiguration(id);

            // The response carries both sides, so the client can add the new panel and update its
            // entry in the available list in one round trip.
            return Json(new
            {
                installedPanel = new InstalledPanelViewModel(installedPanel, installedPanelType, _localizer),
                availablePanel = new AvailablePanelViewModel(installedPanelType, roomConfig, _localizer)
            });
        }

        [HttpPost, EstablishRoomContext("PlanningRoom", "id", Order = 1), RequiresRightForRoom("EditRoom", Order = 2)]
        public JsonResult UninstallPanel(string id, string panelId)
        {
            // The panel is read before it is uninstalled because its Type is needed afterwards.
            // Guid.Parse throws FormatException on a malformed panelId.
            var uninstalledPanel = _planningRoomService.GetPanel(id, Guid.Parse(panelId));
            _planningRoomService.UninstallPanel(id, Guid.Parse(panelId));

            var uninstalledPanelType = _planningRoomService.GetPanelType(id, uninstalledPanel.Type);
            var roomConfig = _planningRoomService.GetRoomConfiguration(id);

            // Only the refreshed available-panel entry is returned, so the client can offer that
            // panel type again.
            return Json(new AvailablePanelViewModel(uninstalledPanelType, roomConfig, _localizer));
        }

        [HttpGet, EstablishRoomContext("PlanningRoom", "id")]
        public JsonResult GetPanel(string id, string panelid)
        {
            var installedPanel = _planningRoomService.GetPanel(id, Guid.Parse(panelid));

            // A null panel type is passed because only the installed instance is needed here.
            // AllowGet is required because MVC refuses JSON responses to GET by default.
            return Json(new InstalledPanelViewModel(installedPanel, null, _localizer), JsonRequestBehavior.AllowGet);
        }

        [HttpPost, EstablishRoomContext("PlanningRoom", "id")]
        public ActionResult Update(PlanningRoomDTO room)
        {
            // OidToken is overwritten with the context token, so the room saved is always the one
            // from the route, whatever token the posted form carried.
            room.OidToken = _contextManager.RoomContext.Token;
            room.Save();

            return new EmptyResult();
        }

        [EstablishRoomContext("PlanningRoom", "id"), HttpPost]
        public EmptyResult ActivePanels(string id, string[] activePanels)
        {
            // The list is stored per room and per member, with the same keys that Show reads
            // through GetActivePanels.
            _planningRoomService.SetUserActivePanels(_contextManager.RoomContext.Token, (int)_contextManager.MemberContext.Key, activePanels);

            return new EmptyResult();
        }

        [HttpPost, EstablishRoomContext("PlanningRoom", "id", Order = 1), RequiresRightForRoom("EditRoom", Order = 2)]
        public EmptyResult SetOrder(string id, string[] order)
        {
            // Sets the panel order for the room named by the id string. The Order 2 attribute
            // first requires the EditRoom right.
            _planningRoomService.SetPanelOrder(id, order);
            return new EmptyResult();
        }

        [HttpGet, EstablishRoomContext("PlanningRoom", "id")]
        public ActionResult ConfigureMembers(string id)
        {
            // The asset context is pointed at the room itself, whereas ManageMembers points it at
            // the primary scope.
            _contextManager.AssetContext = _contextManager.RoomContext;

            // Without a primary scope, canAdminister is false and HasRight is not called.
            var hasManageSecurityRight = !_contextManager.PrimaryScopeContext.IsNull && _securityProvider.HasRight("ManageSecurity", _contextManager.PrimaryScopeContext);
            ViewData["canAdminister"] = hasManageSecurityRight;
            ViewData["roomId"] = id;

            return WithScriptSite(View("ConfigureMembers"));
        }

        [EstablishRoomContext("PlanningRoom", "id")]
        public ActionResult ManageMembers()
        {
            // The member management partial works against the primary scope, not the room, so the
            // asset context is switched before rendering.
            _contextManager.AssetContext = _contextManager.PrimaryScopeContext;
            return PartialView("manage-members");
        }

        [HttpGet, EstablishRoomContext("PlanningRoom", "id")]
        public JsonResult Stream(string id, StreamRequest<Conversation> request)
        {
            // The request is narrowed to the current room before streaming, so only this room's
            // conversations come back.
            request.InPlanningRoom(_contextManager.RoomContext.Token);

            // Select is lazy, so each conversation is wrapped in its view model while Json
            // serializes the sequence.
            var streamedPosts = _streamService
                .Stream(request)
                .Select(con => new ConversationViewModel(con, _expressionViewModelFactory));

            return Json(streamedPosts, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public ActionResult ConversationsPlanningRoomList(bool all = false)
        {
            // all defaults to false, which returns only the current user's rooms; all=true returns
            // every room.
            var rooms = all ? _planningRoomService.GetAllRooms() : _planningRoomService.GetMyRooms();
            return Json(rooms.Select(x => new ExpressionPlanningRoomViewModel(x)), JsonRequestBehavior.AllowGet);
        }

        [HttpGet, EstablishRoomContext]
        public ActionResult RetrieveInlineFilterDefaults(string roomContext)
        {
            // When no strategic theme has been selected, the dictionary stays empty and the client
            // receives an empty JSON object.
            IDictionary<string, string> filterDefaults = new Dictionary<string, string>();

            if (!_contextManager.UserSelectedStrategicTheme.IsNull)
            {
                filterDefaults.Add("strategicTheme", _contextManager.UserSelectedStrategicTheme.Token);
            }

            return Json(filterDefaults);
        }
    }
}
