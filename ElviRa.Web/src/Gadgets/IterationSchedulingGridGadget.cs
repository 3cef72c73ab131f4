/*
 * Grid gadget for iteration scheduling that turns on print cards, joins a sync channel chosen by a
 * filter resolver, and gives each row one quick action plus an arrow link. The quick action
 * depends on the asset: reactivate for closed assets, planning popups for stories and defects, and
 * quick edit for the rest. An action that isn't allowed stays as text with a disabled class and no
 * link.
 */
using System;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
	using Services = ElviRa.Services;
	[Settings(typeof(IterationSchedulingGridSettings))]
	public class IterationSchedulingGridGadget : GridGadget
	{
		private readonly Services _services;
		/// <summary>
		/// EditTasks and EditTests rights; holding either one in the asset's scope enables the
		/// planning links.
		/// </summary>
		private readonly NamedBitCollection _rights;

		public IterationSchedulingGridGadget(Services services, ElviRa.Meta.IMetaModel meta)
		{
			_services = services;
			_rights = meta.Rights("EditTasks,EditTests");
		}

		protected override Boolean ShowPrintCards { get { return true; } }

		protected IIterationSchedulingGridSettings Settings { get { return (IIterationSchedulingGridSettings)base.Settings; } }

		protected override V1Div CreateGadgetWrapper(GridTable table, Boolean hasResults, Gadget filter, Paging paging)
		{
			var div = base.CreateGadgetWrapper(table, hasResults, filter, paging);

			// The channel is joined only when the resolver yields a real value, neither "-" nor
			// the null Oid token; the same value goes on the wrapper div as SourceSyncChannel.
			if (!String.IsNullOrEmpty(Settings.SyncChannelResolver))
			{
				var value = FilterMeta.GetResolver(Settings.SyncChannelResolver).LoadValue();
				if (value != "-" && value != Oid.Null.Token)
				{
					RegisterSync(value);
					div.Attributes.Add("SourceSyncChannel", value);
				}
			}
			return div;
		}

		/// <summary>
		/// CheckReactivate has to be selected here because AddActions casts its value to Boolean
		/// for closed assets.
		/// </summary>
		protected override AttributeSelection NeededOperationSelection(IAssetType tgt)
		{
			var selection = base.NeededOperationSelection(tgt);
			selection.Add(tgt.GetAttributeDefinition("CheckReactivate"));
			return selection;
		}

		protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
		{
			ScriptSite.Uses("V1.MenuItems");

			var actions = new V1Div("asset-actions");
			actions.AddClass(ActionsButtonType.ClassName);
			cell.Add(actions);

			// Closed assets are checked first, so a closed story or defect gets the reactivate
			// link rather than a planning link.
			if (AssetIsClosed(asset))
			{
				var reactivateLink = new V1Link
				{
					Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
					Class = "quick-action-text"
				};

				var canReactivate = (Boolean)asset.GetAttributeValue("CheckReactivate");

				if (canReactivate)
				{
					reactivateLink.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
				}
				else
				{
					reactivateLink.Class += " disabled";
				}

				actions.Add(reactivateLink);
			}
			else if (asset.AssetType.Token == "Story")
			{
				var storyPlanningLink = new V1Link
				{
					Text = Localizer.Resolve("Link'Story Planning'Story"),
					Class = "quick-action-text"
				};
				// Rights come from the asset's Scope attribute; HasSome means one of the two
				// rights is enough.
				var enabled = _services.GetEffectiveRights((Oid) asset.GetAttributeValue("Scope")).HasSome(_rights);

				if (enabled)
				{
					storyPlanningLink.Href = "popup:Widgets/Details/StoryPlanner";
				}
				else
				{
					storyPlanningLink.Class += " disabled";
				}
				actions.Add(storyPlanningLink);
			}
			else if (asset.AssetType.Token == "Defect")
			{
				var defectPlanningLink = new V1Link
				{
					Text = Localizer.Resolve("Link'Defect Planning'Defect"),
					Class = "quick-action-text"
				};
				var enabled = _services.GetEffectiveRights((Oid) asset.GetAttributeValue("Scope")).HasSome(_rights);

				if (enabled)
				{
					defectPlanningLink.Href = "popup:Widgets/Details/DefectPlanner";
				}
				else
				{
					defectPlanningLink.Class += " disabled";
				}
				actions.Add(defectPlanningLink);
			}
			else
			{
				var editLink = new V1Link
				{
					Text = Localizer.Resolve("Link'Edit'" + asset.AssetType.Token),
					Class = "quick-action-text"
				};

				if (!Helper.IsReadOnly(asset))
				{
					editLink.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token;
				}
				else
				{
					editLink.Class += " disabled";
				}
				actions.Add(editLink);
			}

			// The arrow link is added in every branch, after the quick action.
			var link = CreateArrowLink(asset);
			actions.Add(link);
		}

		/// <summary>
		/// Ranking is shown only when rankable types are visible and multi-action ranking isn't
		/// disabled; the page count goes to the rank submenu.
		/// </summary>
		protected override IRenderable CreateMultiActionRow(int numberOfPages)
		{
			var options = new RankSubmenu.Options
			{
				RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
				TotalPages = numberOfPages
			};
			return new MultiActionMenuRenderer(new IterationSchedulingListMultiActionMenu(options), false);
		}
	}
}
