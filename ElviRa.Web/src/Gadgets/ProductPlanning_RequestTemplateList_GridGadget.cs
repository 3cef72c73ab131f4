/*
 * Builds the request template grid's multi-action row. Its rank submenu is visible unless
 * multi-action ranking is disabled, enabled according to IsRankEnabled, scoped when any rankable
 * type is scoped, and given the page count.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
	public class ProductPlanning_RequestTemplateList_GridGadget : GridGadget
	{
		protected override IRenderable CreateMultiActionRow(int numberOfPages) {
			ScriptSite.Uses("V1.MenuItems");
			var options = new RankSubmenu.Options {
				RankingVisible = !DisableMultiActionRanking,
				RankingEnabled = IsRankEnabled,
				ScopedRanking = AreAnyRankableTypesScoped,
				TotalPages = numberOfPages
			};
			return new MultiActionMenuRenderer(new RequestTemplateListMultiActionMenu(options), false);
		}
	}
}
