/*
 * Supplies the multi-action row for the bundle rogue change sets grid. It builds a rank submenu
 * from flags held by the base gadget and wraps it in the rogue change sets menu, rendered through
 * MultiActionMenuRenderer.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    public class BundleSummary_RogueChangeSets_GridGadget : GridGadget
    {
        protected override IRenderable CreateMultiActionRow(int numberOfPages)
        {
            // Ranking is shown only when rankable types are visible and multi-action ranking is
            // not turned off. TotalPages passes on the page count it receives.
            var rankOptions = new RankSubmenu.Options
                {
                    RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                    RankingEnabled = IsRankEnabled,
                    ScopedRanking = AreAnyRankableTypesScoped,
                    TotalPages = numberOfPages
                };
            return new MultiActionMenuRenderer(
                new BundleRogueChangeSetsMultiActionMenu(rankOptions),
                false);
        }
    }
}
