/*
 * Backs the project workspace page, where field configuration is edited per scope and schemes can
 * be cleared or branched. Index renders the model with no scope. The JSON actions return the list
 * of scopes and the field configuration of one scope. The two scheme actions change a scope's
 * scheme and then rebuild the workspace model for that scope, so the client gets the new state in
 * the same response.
 */
using System.Collections.Generic;
using System.Net;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    public class ProjectWorkspaceAssetsController : IceNineController
    {
        private readonly IProjectWorkspaceAssetsService _projectWorkspaceService;
        private readonly ISchemeService _schemeService;

        public ProjectWorkspaceAssetsController(IProjectWorkspaceAssetsService projectWorkspaceAssetsService,
                                                ISchemeService schemeService)
        {
            _projectWorkspaceService = projectWorkspaceAssetsService;
            _schemeService = schemeService;
        }

        public ActionResult Index()
        {
            // Null is passed where the scheme actions pass a scope oid.
            var model = _projectWorkspaceService.BuildProjectWorkspaceViewModel(null);
            return View(model);
        }

        public JsonResult GetProjectFiledConfiguration(string scopeOidToken)
        {
            return Json(_projectWorkspaceService.GetProjectFieldConfiguration(scopeOidToken));
        }

        #region schemed methods using service methods

        [HttpPost]
        public HttpStatusCodeResult SaveProjectConfiguration(List<FieldConfigurationPayloadModel> configChanges)
        {
            // Responds 200 only if the service call returns; an exception from the service
            // propagates instead of a status code.
            _projectWorkspaceService.SaveProjectConfiguration(configChanges);
            return new HttpStatusCodeResult(HttpStatusCode.OK);
        }

        [HttpPost]
        public JsonResult ClearScheme(string scopeOid)
        {
            // The scheme is changed before the model is rebuilt, so the returned model reflects
            // the cleared scheme.
            _schemeService.ClearScheme(scopeOid);

            var model = _projectWorkspaceService.BuildProjectWorkspaceViewModel(scopeOid);
            return Json(model);
        }

        [HttpPost]
        public JsonResult BranchScheme(string scopeOid, string schemeOid)
        {
            // The same order as ClearScheme applies: branch first, then build the model that goes
            // back to the client.
            _schemeService.BranchScheme(scopeOid, schemeOid);
            
            var model = _projectWorkspaceService.BuildProjectWorkspaceViewModel(scopeOid);
            return Json(model);
        }

        #endregion

        public JsonResult GetProjectWorkspaceScopes()
        {
            return Json(_projectWorkspaceService.GetProjectWorkspaceScopes());
        }
    }
}
