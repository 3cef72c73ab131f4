/*
 * Handles project (scope) actions. It offers dialogs for moving work items, regression tests,
 * issues and requests into a project and for assigning members, plus the post actions that carry
 * those out, a project tree, and a drag-and-drop move into the current primary scope. Every dialog
 * builds its model from the asset list context token and renders the moveToMeWithDropDown view.
 * MoveToMe and AssignToMe take the target project from the asset context and the selected oids
 * from the asset list context. MoveToMe rewrites each asset's Scope in a batch, while AssignToMe
 * adds members to the project in a single save. MoveToCurrentScope answers with HTTP status codes
 * only.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Mvc;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Services;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Depicts controller class for Project.
    /// </summary>
    public class ProjectController : AssetWithDeferredController<ProjectModelBuilder, ProjectSummaryDeferredModel> {
        private readonly IContextManager _ctx;
        private readonly IAssetSaver _assetSaver;
        private readonly IMappingBuilder _query;
        private readonly ILocalizer _loc;
        private readonly IServices _services;
        /// <summary>
        /// Constructor for ProjectController Class.
        /// </summary>
        public ProjectController(IAssetRecoveryService assetRecoveryService, ProjectModelBuilder modelBuilder, IDatabase database, IContextManager ctx, IAssetSaver assetSaver, IMappingBuilder query, ILocalizer loc, IServices services)
            : base(assetRecoveryService, modelBuilder, database) {
            _ctx = ctx;
            _assetSaver = assetSaver;
            _query = query;
            _loc = loc;
            _services = services;
        }

        /// <summary>
        /// Depicts method for MoveWorkitemToProjectDialog.
        /// </summary>
        /// <returns></returns>
        [EstablishAssetListContext("assetListContext")]
        public ActionResult MoveWorkitemToProjectDialog() {
            // Each dialog differs only in the model builder method it calls; all render the same
            // drop-down view with that model.
            var toAssetViewModel = _modelBuilder.MoveWorkitemToProject(_ctx.AssetListContext.Token);
            return View("moveToMeWithDropDown", toAssetViewModel);
        }

        /// <summary>
        /// Depicts method for MoveRegressionTestToProjectDialog.
        /// </summary>
        /// <returns></returns>
        [EstablishAssetListContext("assetListContext")]
        public ActionResult MoveRegressionTestToProjectDialog() {
            var toAssetViewModel = _modelBuilder.MoveRegressionTestToProject(_ctx.AssetListContext.Token);
            return View("moveToMeWithDropDown", toAssetViewModel);
        }

        /// <summary>
        /// Depicts method for MoveIssueToProjectDialog.
        /// </summary>
        /// <returns></returns>
        [EstablishAssetListContext("assetListContext")]
        public ActionResult MoveIssueToProjectDialog() {
            var toAssetViewModel = _modelBuilder.MoveIssueToProject(_ctx.AssetListContext.Token);
            return View("moveToMeWithDropDown", toAssetViewModel);
        }

        /// <summary>
        /// Same pattern as the other dialogs, applied to requests.
        /// </summary>
        [EstablishAssetListContext("assetListContext")]
        public ActionResult MoveRequestToProjectDialog()
        {
            var toAssetViewModel = _modelBuilder.MoveRequestToProject(_ctx.AssetListContext.Token);
            return View("moveToMeWithDropDown", toAssetViewModel);
        }

        /// <summary>
        /// Depicts method for AssignMemberToProjectDialog.
        /// </summary>
        /// <returns></returns>
        [EstablishAssetListContext("assetListContext")]
        public ActionResult AssignMemberToProjectDialog() {
            var toAssetViewModel = _modelBuilder.AssignMemberToProject(_ctx.AssetListContext.Token);
            return View("moveToMeWithDropDown", toAssetViewModel);
        }

        /// <summary>
        /// Depicts method for MoveToMe.
        /// </summary>
        /// <param name="assetContext"></param>
        /// <returns></returns>
        [HttpPost]
        [EstablishAssetListContext("assetListContext")]
        [EstablishAssetContext("assetContext")]
        public ActionResult MoveToMe(string assetContext) {
            var project = _ctx.AssetContext;
            var workitemOids = _ctx.AssetListContext;
            // The asset type to query comes from the AssetTypeToken request parameter, so one
            // action can move assets of whatever type the caller names.
            var assetTypeToken = Request.Params["AssetTypeToken"];
            var saver = _assetSaver.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, _loc.Resolve("ChangeComment'MoveTo'Scope"));
            // Unlike the iteration move, this query drops only read-only assets; there is no type
            // or state filter here.
            _query.For<MoveToProjectAsset>(assetTypeToken)
                .Where(s => s.Oid, workitemOids)
                .Where(s => s.IsReadOnly, false)
                .Retrieve()
                .Do(dto => {
                    // Each match gets the target project as its Scope; the batch is written by
                    // Execute below.
                    dto.Scope = project;
                })
                .BatchSave(saver);
            saver.Execute();
            return new EmptyResult();
        }

        /// <summary>
        /// Depicts method for AssignToMe.
        /// </summary>
        /// <param name="assetContext"></param>
        /// <returns></returns>
        [HttpPost]
        [EstablishAssetListContext("assetListContext")]
        [EstablishAssetContext("assetContext")]
        public ActionResult AssignToMe(string assetContext) {
            var project = _ctx.AssetContext;
            var memberOids = _ctx.AssetListContext;
            // Changes are collected on one asset built from the project oid and saved in a single
            // call.
            var scopeAsset = new StandardAsset(project);
            // The current member is skipped and each other oid is added as a Members value, so
            // selecting only yourself adds no members.
            memberOids.Where(oid => oid != _ctx.MemberContext)
                .ForEach(oid => scopeAsset.AddAttributeValue("Members", oid));
            _assetSaver.Save(scopeAsset, _loc.Resolve("ChangeComment'MoveTo'Scope"));
            return new EmptyResult();
        }

        /// <summary>
        /// Depicts method for Page.
        /// </summary>
        /// <returns></returns>
        public ViewResult Page() {
            return View();
        }

        /// <summary>
        /// Depicts method for Tree.
        /// </summary>
        /// <param name="selected"></param>
        /// <returns></returns>
        public ActionResult Tree(string selected) {
            // Dead projects are excluded and results are ordered by Name before being arranged
            // into a tree.
            var query = _query.For<TreeProject>()
                .WhereNotDead()
                .OrderBy("Name");
            var result = query.Retrieve();
            // Treeify arranges the flat list into roots, with the selected value passed along; the
            // roots reach the partial view through ViewData.
            var tree = TreeProject.Treeify(result, false, selected);
            ViewData["roots"] = tree;
            return PartialView();
        }

        [HttpPost]
        public ActionResult MoveToCurrentScope(string assetOid) {
            // Checks run in this order: empty input gives 400, an unparseable oid 400, an unknown
            // asset 404, an unsupported type 400, and success 200.
            if (string.IsNullOrEmpty(assetOid)) {
                return new EmptyResult().WithHttpStatusCode(HttpStatusCode.BadRequest);
            }

            var oid = assetOid.ToOid();
            if (oid == null) {
                return new EmptyResult().WithHttpStatusCode(HttpStatusCode.BadRequest);
            }

            // The parsed oid serves only as a check; the lookup uses the original string.
            var workItemDto = Database.FindById<WorkItemDto>(assetOid);
            if (workItemDto == null) {
                return new EmptyResult().WithHttpStatusCode(HttpStatusCode.NotFound);
            }

            // Epic is tested first, so an asset matching both checks goes through the service
            // operation, which receives the primary scope as its Scope parameter.
            if (workItemDto.IsEpic) {
                var parameters = new Dictionary<string, Oid> {
                    {"Scope", _ctx.PrimaryScopeContext}
                };
                _services.Execute("Epic".ToAssetType().GetOperation("AssignSubsAndMeToScope"),
                                  workItemDto.OidToken.ToOid(),
                                  parameters,
                                  "drag-n-drop assignment");
            } else if (workItemDto.IsPrimaryWorkItem) {
                // A primary work item just gets its Scope set to the current primary scope token
                // and is saved directly.
                workItemDto.AssignToProject(_ctx.PrimaryScopeContextToken);
                workItemDto.Save();
            } else {
                return new EmptyResult().WithHttpStatusCode(HttpStatusCode.BadRequest);
            }

            return new EmptyResult().WithHttpStatusCode(HttpStatusCode.OK);
        }
    }
}
