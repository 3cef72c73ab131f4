using ElviRa.Utility.Extensions;
using ElviRa.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    /// <summary>
    /// This class needs to have the same name as the widget's base class, and needs to be located
    /// in the ElviRa.Web.Gadgets namespace.
    /// </summary>
    public class ProductPlanning_DefectTemplateList_GridGadget : GridGadget {
        /// <summary>
        /// The MenuItems script must be registered before the menu is rendered.
        /// </summary>
        protected override IRenderable CreateMultiActionRow(int numberOfPages) {
            ScriptSite.Uses("V1.MenuItems");

            // Ranking is shown only when rankable types are visible and multi-action ranking is
            // not turned off.
            var rankOptions = new RankSubmenu.Options {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages
            };
            return new MultiActionMenuRenderer(new DefectTemplateListMultiActionMenu(rankOptions), false);
        }
    }
}
