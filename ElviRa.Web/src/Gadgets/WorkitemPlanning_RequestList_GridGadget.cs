/*
 * Grid gadget for this request list. Its multi-action row is a ranked menu, and each row's action
 * cell holds a quick-edit link and then an arrow link.
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// This class needs to have the same name as the widget's base class, and needs to be located
    /// in the ElviRa.Web.Gadgets namespace.
    /// </summary>
    public class WorkitemPlanning_RequestList_GridGadget : GridGadget
    {
        protected override IRenderable CreateMultiActionRow(int numberOfPages)
        {
            // Registers the V1.MenuItems script on the page before returning the menu renderer.
            ScriptSite.Uses("V1.MenuItems");

            // Ranking appears only when rankable types are visible and multi-action ranking is not
            // disabled. numberOfPages is passed as TotalPages.
            var rankOptions = new RankSubmenu.Options
                                  {
                                      RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                                      RankingEnabled = IsRankEnabled,
                                      ScopedRanking = AreAnyRankableTypesScoped,
                                      TotalPages = numberOfPages
                                  };
            return new MultiActionMenuRenderer(new WorkitemPlanning_RequestList_MultiActionMenu(rankOptions), false);
        }
        
        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            ScriptSite.Uses("V1.MenuItems");

            var actionsDiv = new V1Div("asset-actions");
            // Adding the edit link first puts it before the arrow link in the cell.
            actionsDiv.Add(CreateQuickEditLink(asset));

            actionsDiv.Add(CreateArrowLink(asset));
            actionsDiv.AddClass(ActionsButtonType.ClassName);

            cell.Add(actionsDiv);
        }

        private V1Link CreateQuickEditLink(Asset asset)
        {
            string token = asset.AssetType.Token;
            V1Link link = new V1Link("quick-action-text");
            link.Text = Localizer.Resolve("Link'Edit'" + token);

            // Read-only assets get a disabled link with no Href, so the text shows but nothing
            // opens. Otherwise the popup path ends with the type token: token T gives
            // "popup:Widgets/Details/QuickEditT". The text key comes from the same token.
            if (Helper.IsReadOnly(asset))
            {
                link.AddClass("disabled");
            }
            else
            {
                link.Href = "popup:Widgets/Details/QuickEdit" + token;
            }
            return link;
        }
    }
}
