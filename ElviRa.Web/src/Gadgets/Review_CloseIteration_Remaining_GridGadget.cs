/*
 * Grid gadget for the items that remain when closing an iteration. Its action cell offers either a
 * quick-close link or an inactivate link, followed by the arrow menu. The constructor reads
 * whether quick actions are enabled and prepares two attribute selections once.
 * NeededOperationSelection adds those selections only when quick actions are on, and AddActions
 * reads the values to choose and enable a link.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.Grids;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets {
	public class Review_CloseIteration_Remaining_GridGadget : GridGadget {
		private readonly bool _transitionsEnabled;
		private readonly AttributeSelection _checkQuickCloseAttribdefs;
		private readonly AttributeSelection _isRequiredAtCloseAttrDefs; 

		public Review_CloseIteration_Remaining_GridGadget(ElviRa.Models.Configuration.IModelConfiguration modelConfiguration, ElviRa.Meta.IMetaModel meta) {
			_transitionsEnabled = modelConfiguration.QuickActions.Enabled.Value;
			_checkQuickCloseAttribdefs = new AttributeSelection("Story.CheckQuickClose,Defect.CheckQuickClose,Task.CheckQuickClose,Test.CheckQuickClose", meta);
			_isRequiredAtCloseAttrDefs = new AttributeSelection("Workitem.Scope.Scheme.IsRequiredAtClose", meta);
		}

		protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
			var attributeSelection = base.NeededOperationSelection(tgt);
			// CheckInactivate is always needed, because the inactivate link is the fallback in
			// AddActions whether or not quick actions are on.
			attributeSelection.Add(tgt.GetAttributeDefinition("CheckInactivate"));
			if (_transitionsEnabled) {
				attributeSelection.Add(_checkQuickCloseAttribdefs);
				attributeSelection.Add(_isRequiredAtCloseAttrDefs);
			}
			return attributeSelection;
		}

		protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
			this.ScriptSite.Uses("V1.MenuItems");
			V1Div actionsDiv = new V1Div("asset-actions");
			actionsDiv.AddClass(ActionsButtonType.ClassName);
			cell.Add(actionsDiv);

			// Quick close is offered only when quick actions are on, the asset allows quick close,
			// and no value is required at close; every other case shows the inactivate link.
			if (_transitionsEnabled && GridGadgetHelper.IsQuickCloseEnabled(asset) && !GridGadgetHelper.IsRequiredAtClose(asset)) {
				var quickCloseText = new V1Link {
					Text = Localizer.Resolve("Link'QuickClose"),
					Class = "quick-action-text"
				};
				var checkQuickClose = (bool)asset.GetAttributeValue("CheckQuickClose");

				// A link that gets no Href is still shown but carries the extra disabled class.
				if (checkQuickClose) {
					quickCloseText.Href = "operation:" + asset.AssetType.GetOperation("QuickClose").Token;
				} else {
					quickCloseText.Class += " disabled";
				}
				actionsDiv.Add(quickCloseText);
			} else {
				var inactivateText = new V1Link {
					Text = Localizer.Resolve("Link'Inactivate"),
					Class = "quick-action-text"
				};
				var checkInactivate = (bool)asset.GetAttributeValue("CheckInactivate");
				if (checkInactivate) {
					inactivateText.Href = "popup:Widgets/Details/Inactivate" + asset.AssetType.Token;
				} else {
					inactivateText.Class += " disabled";
				}
				actionsDiv.Add(inactivateText);
			}

			var arrow = CreateArrowLink(asset);
			actionsDiv.Add(arrow);
		}

		/// <summary>
		/// Ranking in the multi-action menu is visible only when rankable types are shown and
		/// multi-action ranking is not disabled.
		/// </summary>
		protected override IRenderable CreateMultiActionRow(int numberOfPages) {
			var options = new RankSubmenu.Options {
				RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
				RankingEnabled = IsRankEnabled,
				ScopedRanking = AreAnyRankableTypesScoped,
				TotalPages = numberOfPages
			};

			return new MultiActionMenuRenderer(new Remaining_CloseIteration_RemainingListMultiActionMenu(DataRetriever, options), false);
		}
	}
}
