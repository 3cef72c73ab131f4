/*
 * Builds the epic template grid's multi-action row. Its rank submenu is visible unless
 * multi-action ranking is disabled, is always enabled, is scoped when any rankable type is scoped,
 * and receives the page count.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
	public class ProductPlanning_EpicTemplateList_GridGadget : GridGadget
	{
		protected override IRenderable CreateMultiActionRow(int numberOfPages) {
			ScriptSite.Uses("V1.MenuItems");
			var options = new RankSubmenu.Options {
				RankingVisible = !DisableMultiActionRanking,
				RankingEnabled = true,
				ScopedRanking = AreAnyRankableTypesScoped,
				TotalPages = numberOfPages
			};
			return new MultiActionMenuRenderer(new EpicTemplateListMultiActionMenu(options), false);
		}
	}
}
