/*
 * A release scheduling goals grid that resolves the Scope, Team and Goal asset types once and uses
 * the filter bubble to place new goals. Each row's action menu holds only an arrow link, and drag
 * and drop goes to a client-side handler. The footer's add menu carries the bubble Oids and
 * whether the user may update goals in the add context.
 */
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
	public class ReleasePlanning_ReleaseScheduling_GoalsGridGadget : GridGadget
	{
		private readonly ISecurityProvider _securityProvider;
		private readonly IAssetType _scopeAssetType;
		private readonly IAssetType _teamAssetType;
		private readonly IAssetType _goalAssetType;

		public ReleasePlanning_ReleaseScheduling_GoalsGridGadget(IMetaModel meta, ISecurityProvider securityProvider) {
			_securityProvider = securityProvider;
			_scopeAssetType = meta.GetAssetType("Scope");
			_teamAssetType = meta.GetAssetType("Team");
			_goalAssetType = meta.GetAssetType("Goal");
		}

		protected override string DragDropHandler { get { return "V1Next.entryPoints.ReleaseScheduling.Gadgets.GoalsGrid.DragDrop(this, drag)"; } }

		protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
			ScriptSite.Uses("V1.MenuItems");
			V1Div menu = new V1Div("asset-actions");
			menu.AddClass(ActionsButtonType.ClassName);
			cell.Add(menu);
			V1Link arrowLink = CreateArrowLink(asset);
			menu.Add(arrowLink);
		}

		protected override void AddFooterContent(V1Div footer) {
			ScriptSite.Uses("V1.MenuItems");
			NamedBitCollection requiredEffectiveRights = _goalAssetType.UpdateRights;
			// Rights are checked against the add context, so a Scope from the bubble decides them
			// when one exists.
			bool canEdit = _securityProvider.GetEffectiveRights(ContextOidForAdd).HasAll(requiredEffectiveRights);
			var menuSettings = new AddAssetsToGridActionMenuSettings
			{
				AssetTypeToken = "Goal",
				GadgetPath = GadgetPath,
				GadgetID = ID,
				Bubble = FilterBubbleContext.Oids.Join(","),
				CanEdit = canEdit
			};
			var actionMenu = new AddAssetsToGoalsGridActionMenu(menuSettings) { ButtonType = ButtonClass.ButtonType.create };
			var rendererMenu = new MultiActionMenuRenderer(actionMenu, false);
			footer.AddControl(rendererMenu);
		}

		protected override Oid GetContextOidForAdd() {
			Oid contextOid = FilterBubbleContext.GetFirstContextOidForAssetType(_scopeAssetType);
			// FilterBubbleContext returns Oid.Null, not null, when no Scope is found, so the
			// IsNull check is what triggers the fallback.
			if (!contextOid.IsNull) {
				return contextOid;
			}
			return base.GetContextOidForAdd();
		}

		protected override Asset GetNewAsset(Oid contextOid, IAssetType assetType) {
			Asset asset = base.GetNewAsset(contextOid, assetType);
			// The context Oid is recorded as TargetedBy on the new goal.
			asset.AddAttributeValue("TargetedBy", contextOid);
			var bubbleOids = FilterBubbleContext.Oids;
			// Only the first Team in the bubble is used. With none, Team keeps whatever value the
			// base asset has.
			var teamBubbleOid = bubbleOids.FirstOrDefault(oid => oid.AssetType.Is(_teamAssetType));
			if (teamBubbleOid != null) {
				asset.SetAttributeValue("Team", teamBubbleOid);
			}
			return asset;
		}
	}
}
