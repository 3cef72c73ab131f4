/*
 * Serves the admin screens and JSON endpoints for field configuration, both global and per
 * project. Read actions build view models from the configuration services and pass them to partial
 * views through ViewData. Each POST action forwards its arguments to one setter on a configuration
 * or scheme service, then answers with an UpdateFieldResult holding a localized success message.
 * ProjectConfiguration redirects to a permalink page unless the legacy project workspace toggle is
 * on. Hover loads a scheme hover model by oid, with FindByIdIncludingDeleted as the lookup.
 */
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
	public class FieldController : IceNineController
	{
		private readonly IGlobalFieldConfigurationService _globalFieldConfiguration;
		private readonly IProjectFieldConfigurationService _projectFieldConfiguration;
		private readonly IRequiredFieldConfigurationService _requiredFieldConfiguration;
		private readonly ILocalizer _localizer;
		private readonly ElviRa.Web.DomainServices.ISchemeService _schemeService;
		private readonly IDatabase _database;
		private readonly FeatureToggles _featureToggles;

		public FieldController(
			IGlobalFieldConfigurationService globalFieldConfiguration,
			IProjectFieldConfigurationService projectFieldConfiguration,
			IRequiredFieldConfigurationService requiredFieldConfiguration,
			ILocalizer localizer,
            ElviRa.Web.DomainServices.ISchemeService schemeService,
			IDatabase database, FeatureToggles featureToggles)
		{
			_globalFieldConfiguration = globalFieldConfiguration;
			_projectFieldConfiguration = projectFieldConfiguration;
			_requiredFieldConfiguration = requiredFieldConfiguration;
			_localizer = localizer;
			_schemeService = schemeService;
			_database = database;
			_featureToggles = featureToggles;
		}

		#region Admin Options

		public PartialViewResult GlobalConfiguration()
		{
			var configuration = _globalFieldConfiguration.GetConfiguration();
			// The global and required-field screens both read their model from the same
			// "fieldConfig" ViewData key in their own views.
			ViewData["fieldConfig"] = new GlobalFieldConfigurationViewModel(configuration, _localizer);
			return PartialView("globalconfiguration");
		}

		public PartialViewResult RequiredFieldConfiguration()
		{
			var configuration = _requiredFieldConfiguration.GetConfiguration();
			ViewData["fieldConfig"] = new RequiredFieldConfigurationViewModel(configuration, _localizer);
			return PartialView("requiredfieldconfiguration");
		}

		[HttpPost]
		public JsonResult SetVisbility(string attribute, bool visible)
		{
			// The success message is built only after the setter returns; if it throws, the
			// exception propagates and no message is sent.
			_globalFieldConfiguration.SetVisibility(attribute, visible);
			var success = new UpdateFieldResult("Message'Fields'UpdateGlobal'Success", _localizer);
			return Json(success);
		}

		[HttpPost]
		public JsonResult SetRequired(string attribute, bool required)
		{
			_globalFieldConfiguration.SetRequiredness(attribute, required);
			var success = new UpdateFieldResult("Message'Fields'UpdateGlobal'Success", _localizer);
			return Json(success);
		}

		/// <summary>
		/// The resource key is resolved at construction, so the JSON body carries the localized
		/// text under Message rather than the key.
		/// </summary>
		public class UpdateFieldResult
		{
			public UpdateFieldResult(string message, ILocalizer localizer)
			{
				Message = localizer.Resolve(message);
			}
			public string Message { get; private set; }
		}

		#endregion

		public ActionResult ProjectConfiguration()
		{
			// With the legacy workspace toggle off, the browser is redirected to the permalink for
			// "NewConfigureProjectFieldsPage" and no view model is built.
			if (!_featureToggles.IsLegacyProjectWorkspaceEnabled)
			{
				return Redirect(PermaLinkHelper.GetURL("NewConfigureProjectFieldsPage"));
			}
			// The view model receives the services themselves rather than loaded data, so the
			// reads run when it uses them.
			ViewData["viewModel"] = new ProjectConfigurationViewModel(_projectFieldConfiguration, _schemeService, _localizer);
			return PartialView();
		}

		public PartialViewResult ProjectWorkspaceList()
		{
			// Passes the list of project workspace scopes to the list partial under
			// "projectWorkspaceList".
			ViewData["projectWorkspaceList"] = _projectFieldConfiguration.GetProjectWorkspaceScopes();
			return PartialView("_projectworkspacelist");
		}

		/// <summary>
		/// Shared by the partial view action and the JSON action, so both return the same model for
		/// a given scope token.
		/// </summary>
		private ProjectFieldConfigurationViewModel GetConfigurationForProject(string scopeToken)
		{
			return new ProjectFieldConfigurationViewModel(_projectFieldConfiguration, scopeToken, _localizer);
		}

		public PartialViewResult ConfigurationForProject(string scopeToken)
		{
			ViewData["fieldConfig"] = GetConfigurationForProject(scopeToken);
			return PartialView();
		}

		/// <summary>
		/// MVC's Json result refuses GET requests with an InvalidOperationException unless
		/// JsonRequestBehavior.AllowGet is given.
		/// </summary>
		public JsonResult ConfigurationForProjectAsJson(string scopeToken)
		{
			var fieldConfiguration = GetConfigurationForProject(scopeToken);
			// NOTE: serializing with Data allow GET request
			return Json(fieldConfiguration, JsonRequestBehavior.AllowGet);
		}

		[HttpPost]
		public JsonResult SetProjectVisbility(string scopeOid, string attribute, bool visible)
		{
			_projectFieldConfiguration.SetVisibility(scopeOid, attribute, visible);
			var success = new UpdateFieldResult("Message'Fields'UpdateProject'Success", _localizer);
			return Json(success);
		}

		[HttpPost]
		public JsonResult SetProjectImportantness(string scopeOid, string attribute, bool visible)
		{
			_projectFieldConfiguration.SetImportantness(scopeOid, attribute, visible);
			var success = new UpdateFieldResult("Message'Fields'UpdateProject'Success", _localizer);
			return Json(success);
		}

		[HttpPost]
		public JsonResult SetProjectIsRequiredAtClose(string scopeOid, bool visible)
		{
			// This setting applies to the whole scope and takes no attribute; the visible argument
			// is the required-at-close flag.
			_projectFieldConfiguration.SetIsRequiredAtClose(scopeOid, visible);
			var success = new UpdateFieldResult("Message'Fields'UpdateProject'Success", _localizer);
			return Json(success);
		}

		[HttpPost]
		public JsonResult BranchScheme(string scopeOid, string schemeOid)
		{
			// Branching and clearing go through the scheme service and report the global success
			// message key, while the other project setters use the project key.
			_schemeService.BranchScheme(scopeOid, schemeOid);
			var success = new UpdateFieldResult("Message'Fields'UpdateGlobal'Success", _localizer);
			return Json(success);
		}

		[HttpPost]
		public JsonResult ClearScheme(string scopeOid)
		{
			_schemeService.ClearScheme(scopeOid);
			var success = new UpdateFieldResult("Message'Fields'UpdateGlobal'Success", _localizer);
			return Json(success);
		}

		[HttpPost]
		public JsonResult SetListVisibility(string scopeOid, string listValue, bool visible)
		{
			// Visibility here is set for a single list value within the given scope rather than
			// for a whole attribute.
			_projectFieldConfiguration.SetListVisibility(scopeOid, listValue, visible);
			var success = new UpdateFieldResult("Message'Fields'UpdateProject'Success", _localizer);
			return Json(success);
		}

		[HttpGet]
		public ActionResult Hover(string oid)
		{
			// FindByIdIncludingDeleted is the lookup used, so the hover model is looked up even
			// for deleted records.
			ViewData["assetHover"] = _database.FindByIdIncludingDeleted<SchemeHoverViewModel>(oid);
			return PartialView();
		}
	}
}
