/*
 * Renders the utility bar and room top bars. BasicUtility draws the bar outside any room. TeamRoom
 * and PlanningRoom build an Oid from the id, get a room summary through the endowment builder,
 * decide edit rights, and render the shared top-bar view with a layout model from GetViewModel.
 * ConversationsLite renders a conversations view from the collaborator member menu.
 */
namespace ElviRa.Web.Controllers
{
    using ModelBuilders;
    using MetaControllers;
    using DomainServices;
    using Framework;
    using Models;
    using Models.UI;
    using Models.DefaultPageLayout;
    using Models.PlanningRoom;
    using Models.Room;
    using Models.TeamRoom;
    using Models.UtilityBar;
    using ElviRa.ServiceLocator;
    using System.Web.Mvc;
    using ElviRa.Web.Config;
    using ElviRa.Web.Helpers;

    public class UtilityBarController : IceNineController
    {
        private readonly IServices _services;
        private readonly IUserSettingsService _userSettings;
        private readonly IMenuControllerFactory _menuControllerFactory;
        private readonly IMenuOptionRepository _menuOptionRepository;
        private readonly IEndowObjects _endowment;
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _securityProvider;
        private FeatureToggles _features;
        private IUrlHelper _urlHelper;

        public UtilityBarController(IServices services, IUserSettingsService userSettings, IMenuControllerFactory menuControllerFactory, IMenuOptionRepository menuOptionRepository, IEndowObjects endowment, IContextManager contextManager, ISecurityProvider securityProvider, FeatureToggles features, IUrlHelper urlHelper)
        {
            _services = services;
            _userSettings = userSettings;
            _menuControllerFactory = menuControllerFactory;
            _menuOptionRepository = menuOptionRepository;
            _endowment = endowment;
            _contextManager = contextManager;
            _securityProvider = securityProvider;
            _features = features;
            _urlHelper = urlHelper;
        }

        /// <summary>
        /// Marks the bar as not in a room and adds the notification icon for the logged-in member.
        /// </summary>
        public ViewResult BasicUtility(AppChromeViewModel viewModel)
        {
            ViewData["notifications"] = new NotificationsIconViewModel(_userSettings, _services.LoggedIn.Token);
            ViewData["utilityBarModel"] = new UtilityBarViewModel(viewModel, inRoom: false);
            return View();
        }

        /// <summary>
        /// Builds the team room Oid token from the id, for example "42" becomes "TeamRoom:42". Edit
        /// rights come from the built team room model itself.
        /// </summary>
        public ViewResult TeamRoom(string id)
        {
            var teamRoomOid = Helper.ToOid(string.Format("TeamRoom:{0}", id));

            var teamRoomViewModel = _endowment.Endow(teamRoomOid).With<IBuildAViewModel<TeamRoomViewModel>>().Build();

            var viewModel = teamRoomViewModel.teamRoomSummary;
            viewModel.CanEdit = teamRoomViewModel.canEditTeamRoom;
            viewModel.Controller = "TeamRoom";
            ViewData["Concept"] = "TeamRoom";
            return View("~/Views/TopBar/_TopBar.cshtml", GetViewModel(viewModel));
        }

        public ViewResult PlanningRoom(string id)
        {
            var planningRoomOid = Helper.ToOid(string.Format("PlanningRoom:{0}", id));

            // The planning room summary is built without an edit flag, so it is computed here
            // instead.
            var viewModel = _endowment.Endow(planningRoomOid).With<IBuildAViewModel<PlanningRoomSummaryViewModel>>().Build();

            // Editing needs both a primary scope context and the EditRoom right on it. Because of
            // the short-circuit, HasRight is not called when the scope is null.
            viewModel.CanEdit = !_contextManager.PrimaryScopeContext.IsNull &&
                                _securityProvider.HasRight("EditRoom", _contextManager.PrimaryScopeContext);

            viewModel.Controller = "PlanningRoom";
            ViewData["Concept"] = "PlanningRoom";
            return View("~/Views/TopBar/_TopBar.cshtml", GetViewModel(viewModel));   
        }

        /// <summary>
        /// Also open to collaborator access, and the menu it uses is the collaborator variant of
        /// the member menu.
        /// </summary>
        [AllowCollaboratorAccess(true)]
        public ViewResult ConversationsLite()
        {
            var coreMenu = _menuControllerFactory.Get<IMemberMenuController>("MemberMenuCollaborator", NavTypeValues.MainNav, null);
            
            var viewModel = new ConversationsLiteViewModel(coreMenu.MenuOption);

            return View("conversations-lite", viewModel);
        }
        
        /// <summary>
        /// Wraps a room summary in the shared layout model, with InRoom set and a fresh
        /// notification icon for the logged-in member.
        /// </summary>
        private DefaultPageLayoutViewModel GetViewModel(RoomSummaryViewModel roomSummaryViewModel)
        {
            return new DefaultPageLayoutViewModel
            {
                AppChromeViewModel = new AppChromeViewModel(_menuOptionRepository),
                InRoom = true,
                RoomSummaryViewModel = roomSummaryViewModel,
                Notifications = new NotificationsIconViewModel(_userSettings, _services.LoggedIn.Token)
            };
        }    
    }
}
