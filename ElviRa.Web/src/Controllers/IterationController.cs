/*
 * Moves work items into an iteration. MoveToIterationDialog builds a model from the selected asset
 * list and shows either an unavailable view or a drop-down view. MoveToMe takes the target
 * iteration from the asset context and the selected oids from the asset list context. It queries
 * those oids that are of a movable type, not read-only and not closed or dead. It then sets their
 * Iteration and saves them in one batch with a localized change comment.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Services;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Depicts controller class for Iteration.
    /// </summary>
    public class IterationController : AssetController<IterationModelBuilder> {
        /// <summary>
        /// Only assets of these types are moved; other selected oids are left out by the query
        /// without any error.
        /// </summary>
        private static readonly string[] TypesToMove = new[] { "PrimaryWorkitem", "StoryBase", "DefectBase" };
        /// <summary>
        /// Closed or dead work items are excluded from the move.
        /// </summary>
        private static readonly AssetState[] NonMovableThroughIterationStates = new[] { AssetState.Closed, AssetState.Dead };
        private readonly Config.IContextManager _ctx;
        private readonly IAssetSaver _assetSaver;
        private readonly IMappingBuilder _query;
        private readonly ILocalizer _loc;

        /// <summary>
        /// Constructor for IterationController Class.
        /// </summary>
        public IterationController(IAssetRecoveryService assetRecoveryService, IterationModelBuilder modelBuilder, IDatabase database, Config.IContextManager ctx, IAssetSaver assetSaver, IMappingBuilder query, ILocalizer loc) : base(assetRecoveryService, modelBuilder, database) {
            _ctx = ctx;
            _assetSaver = assetSaver;
            _query = query;
            _loc = loc;
        }

        /// <summary>
        /// Depicts method for MoveToIterationDialog.
        /// </summary>
        /// <returns></returns>
        [EstablishAssetListContext("assetListContext")]
        public ActionResult MoveToIterationDialog() {
            var toAssetViewModel = _modelBuilder.MoveToIteration(_ctx.AssetListContext);
            // The model's IsActionUnavailable flag picks the view; both views receive the same
            // model.
            var view = toAssetViewModel.IsActionUnavailable ? "moveToMeUnavailable" : "moveToMeWithDropDown";
            return View(view, toAssetViewModel);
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
            var iteration = _ctx.AssetContext;
            var workitemOids = _ctx.AssetListContext;
            // One batch saver collects every change so all moves are written together by Execute.
            var saver = _assetSaver.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, _loc.Resolve("ChangeComment'MoveTo'Timebox"));
            _query.For<WorkitemToMoveToIteration>()
                .Where(s => s.Oid, workitemOids)
                .Where(s => s.AssetType, TypesToMove)
                .Where(s => s.IsReadOnly, false)
                .WhereNot(s => s.AssetState, NonMovableThroughIterationStates)
                .Retrieve()
                .Do(dto => {
                    // Each retrieved item gets the target iteration; nothing is stored until the
                    // batch executes.
                    dto.Iteration = iteration;
                })
                .BatchSave(saver);
            // Without this call the queued changes are never written.
            saver.Execute();
            return new EmptyResult();
        }
    }
}
