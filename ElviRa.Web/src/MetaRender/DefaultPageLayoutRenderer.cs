/*
 * Builds the standard application chrome by filling the view data of a Razor view and returning
 * that view as the layout body. Setting the controller also tells the menu repository which page
 * is current; the chrome view model is built later from that repository. CreateLayoutBody puts the
 * collected Content, an error window, account data, an optional project bar and several user
 * settings into view data. BuildProjectBar adds the project path and the active project filters,
 * and CreateErrorContainer puts the error window in the control tree and registers it with the
 * current page.
 */
using System;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa;
using ElviRa.Web.UIMeta;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Util;
using ElviRa.Web.Models;
using ElviRa.Retrieval;
using ElviRa.Web.Config;
using ElviRa.Web.Helpers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Gadgets;
using RazorGenerator.Mvc;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.MetaRender
{
    public class DefaultPageLayoutRenderer : BasePageLayoutRenderer<IDefaultPageLayoutController> {
	    private readonly IMemberService _memberService;
	    private readonly IContextManager _contextManager;
	    private readonly IMenuOptionRepository _menuOptionRepository;
	    private readonly IUserSettingsService _userSettings;
	    private readonly IMappingBuilder _mappingBuilder;
	    private readonly IUrlHelper _urlHelper;
	    private readonly IProjectFilterService _projectFilterService;
        private readonly IDatabase _database;
        private readonly IServices _services;

	    public DefaultPageLayoutRenderer(
            IMemberService memberService, 
            IContextManager contextManager,
            IMenuOptionRepository menuOptionRepository, 
            IUserSettingsService userSettings, 
            IMappingBuilder mappingBuilder, 
            IUrlHelper urlHelper,
            IProjectFilterService projectFilterService,
            IDatabase database, IServices services) 
        {
            _memberService = memberService;
		    _projectFilterService = projectFilterService;
            _database = database;
		    _mappingBuilder = mappingBuilder;
		    _urlHelper = urlHelper;
		    _userSettings = userSettings;
            _contextManager = contextManager;
            _menuOptionRepository = menuOptionRepository;
            _services = services;
        }

		/// <summary>
		/// The base setter casts and stores the value in _layoutController; when null is assigned,
		/// the menu update is skipped.
		/// </summary>
		public override IMetaController Controller {
			set {
				base.Controller = value;
				if(_layoutController != null) {
					_menuOptionRepository.SetCurrentPage(_layoutController.CurrentPage);
				}
			}
		}

        protected override IRenderable CreateLayoutBody() {
            var renderer = RazorUtility.GetRazorView("MetaRender", "~/Views/MetaRender/app_chrome.cshtml");
            var vc = renderer.ViewContext;

            vc.ViewData["app_chrome"] = new AppChromeViewModel(_menuOptionRepository);
            vc.ViewData["concept"] = _layoutController.CurrentPage.Concept;
            vc.ViewData["printing"] = new PrintingModel {
                ShowPrintButtons = _layoutController.HasPrintOption 
            };

            // The container itself is passed, not a snapshot, so content added after this method
            // runs during OnInit still appears when the view renders.
            vc.ViewData["the_content"] = Content;
            
            vc.ViewData["the_errorwindow"] = CreateErrorContainer();

            // The logged-in member feeds both the account view and the search token below.
            var member = _memberService.CurrentlyLoggedIn();
            vc.ViewData["account"] = new AccountViewModel(member, Security.IsSingleSignOn, Security.AllowLogout);

            if(!_layoutController.HideProjectBar) {
                // Passing true loads the project path whenever a primary scope exists, whatever
                // the view model's ShowProjectPath says.
                vc.ViewData["project_bar"] = BuildProjectBar(true);
            }

            var basePath = System.Web.HttpContext.Current.Request.ApplicationPath;
            // The URL is rooted at the application path; for an application at /app it becomes
            // /app/NavigationOptions.mvc/GetNavigationOptions.
            var superSearchConfig = new { memberToken = member.OidToken, navigationOptionsUrl = basePath + "/NavigationOptions.mvc/GetNavigationOptions" };

            vc.ViewData["superSearchConfig"] = superSearchConfig;
            vc.ViewData["isSidebarCollapsed"] = _userSettings.IsSidebarCollapsed;
            // The sidebar is always reported as unavailable by this layout.
            vc.ViewData["isSidebarAvailable"] = false;
            vc.ViewData["isProjectBarAvailable"] = !_layoutController.HideProjectBar;
            vc.ViewData["showSubmenu"] = _userSettings.ShowSubmenu;
            vc.ViewData["notifications"] = new NotificationsIconViewModel(_userSettings, _services.LoggedIn.Token);
            vc.ViewData["superSearchEnabled"] = _userSettings.SuperSearchEnabled;

            return renderer;
        }

        private ProjectBarViewModel BuildProjectBar(bool retrieveProjectPathData = false) {
		    var projectBarViewModel = new ProjectBarViewModel(_userSettings, _contextManager.PrimaryScopeAsset);

            // The path is loaded only when a primary scope context exists and either the view
            // model shows the path or the caller asks for it. With a null scope nothing is loaded,
            // even when true is passed.
            bool needProjectPath = !_contextManager.PrimaryScopeContext.IsNull && (projectBarViewModel.ShowProjectPath || retrieveProjectPathData);
            if(needProjectPath) {
                // Loaded including deleted assets, so a deleted primary scope still yields its
                // path.
                var projectPathContainer = _database.FindByIdIncludingDeleted<ProjectPathModelWrapper>(_contextManager.PrimaryScopeAsset.Oid.Token);
                projectBarViewModel.ProjectPath = projectPathContainer.ProjectPath;
            }

		    // Each active filter adds an entry whose href points at the ProjectSelect action that
		    // turns that filter off. The labels are resource keys, not display text.
		    if(_projectFilterService.ShowClosedProjects) {
			    var label = "ContextTree'Show Closed";
			    var href = _urlHelper.Action("OnlyShowOpenProjects", "ProjectSelect");
			    projectBarViewModel.AddActiveToggelFilter(label, href);
		    }

		    if(_projectFilterService.SingleLevelProjectMode) {
			    var label = "ContextTree'Show Tree";
			    var href = _urlHelper.Action("ShowItemsFromChildProjects", "ProjectSelect");
			    projectBarViewModel.AddActiveToggelFilter(label, href);
		    }

		    if(_projectFilterService.ProgramFilterApplied) {
			    // The program is loaded only to show its name on the filter entry.
			    var program = _mappingBuilder.For<Models.Program>().Retrieve(_projectFilterService.ProgramFilterOid.Token);
			    var titleResourceKey = "ProjectBar'ProgramFilter'";
			    var itemName = program.Name;
			    var href = _urlHelper.Action("DoNotFilterItemsOnProgram", "ProjectSelect");
			    projectBarViewModel.AddActiveSelectableFilter(itemName, titleResourceKey, _projectFilterService.ProgramFilterOid, href);
		    }

            if (_projectFilterService.ScheduleFilterApplied) {
                // Handled the same way as the program filter, but through the schedule filter's
                // oid and the action that clears it.
                var schedule = _mappingBuilder.For<Models.Schedule>().Retrieve(_projectFilterService.ScheduleFilterOid.Token);
                var titleResourceKey = "ProjectBar'ScheduleFilter'";
                var itemName = schedule.Name;
                var href = _urlHelper.Action("DoNotFilterItemsOnSchedule", "ProjectSelect");
                projectBarViewModel.AddActiveSelectableFilter(itemName, titleResourceKey, _projectFilterService.ScheduleFilterOid, href);
            }

            return projectBarViewModel;        
	    }

        private Widget CreateErrorContainer() {
            Widget errorWindow = ErrorWindow.CreateWidget();
            Controls.Add(errorWindow);

            // The page is looked up in the request items; if none is stored there, the window is
            // still returned but not registered.
            var page = System.Web.HttpContext.Current.Items["Page"] as IBasePage;

            if(page != null) {
                // Cast through object because Widget is not statically an IErrorWindow; an
                // instance that does not implement it throws here.
                page.RegisterErrorWindow((IErrorWindow)(object)errorWindow);
            }

            return errorWindow;
        }

        /// <summary>
        /// Lets the database mapping load only the ProjectPath column of a Scope asset, by its oid
        /// token.
        /// </summary>
        [AssetType("Scope")]
        public class ProjectPathModelWrapper {
            [Column]
            public ProjectPathViewModel ProjectPath { get; set; }
        }
    }
}
