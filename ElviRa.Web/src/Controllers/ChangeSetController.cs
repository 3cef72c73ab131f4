/*
 * Change set controller that adds two actions for tying change sets to a work item. Both actions
 * read their inputs from the injected context manager, which the Establish attributes fill from
 * the request before the action runs. MoveToMe passes the target asset and the change set list to
 * the association service and returns its result. The dialog action builds its model from the list
 * context token.
 */
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers {
	public class ChangeSetController : AssetController<ChangeSetModelBuilder> {
		private readonly IContextManager _ctx;
		private readonly IWorkitemCommitAssociationService _associationService;

		public ChangeSetController(IAssetRecoveryService assetRecoveryService, ChangeSetModelBuilder modelBuilder, IDatabase database,
				IContextManager ctx, IWorkitemCommitAssociationService associationService)
				: base(assetRecoveryService, modelBuilder, database) {
			_ctx = ctx;
			_associationService = associationService;
		}

		[HttpPost]
		[EstablishAssetListContext("AssetListContext")]
		[EstablishAssetContext("TargetAssetContext")]
		public ActionResult MoveToMe(string targetAssetContext) {
			// Both values come from the context manager, filled by the two attributes above from
			// the named request values.
			var bugOid = _ctx.AssetContext;
			var changeSetKeys = _ctx.AssetListContext;
			return _associationService.Associate(bugOid, changeSetKeys);
		}

		[EstablishAssetListContext("assetListContext")]
		public ActionResult AssociateToWorkitemDialog() {
			// The dialog model is built from the token of the change set list context.
			var model = _modelBuilder.AssociateChangeSetToWorkitem(_ctx.AssetListContext.Token);
			return View("moveToMeWithAssetLookup", model);
		}
	}
}
