/*
 * Renders a team room list grid. Its title bar carries the localized title, a refresh button and a
 * full-screen button. Each row's action cell offers Reactivate, Quick Close or Inactivate,
 * followed by an arrow link. The constructor reads the quick-actions setting once and prepares
 * attribute selections. NeededOperationSelection adds the Check attributes to the query so
 * AddActions can read them as booleans and decide whether each link is live or disabled. The
 * multi-action menu is built with the data retriever and ranking options.
 */
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Gadgets.Grids;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// This class needs to have the same name as the widget's base class, and needs to be located
    /// in the ElviRa.Web.Gadgets namespace.
    /// </summary>
    public class TeamRoom_ListViewGadget : GridGadget
    {
        /// <summary>
        /// Fixed at construction. It controls both whether the quick-close attributes are queried
        /// and whether the quick-close link can appear, so the two always agree.
        /// </summary>
        private readonly bool _transitionsEnabled;
        private readonly AttributeSelection _checkQuickCloseAttribdefs;
        private readonly AttributeSelection _isRequiredAtCloseAttrDefs;
        private readonly ILocalizer _localizer;

        public TeamRoom_ListViewGadget(IModelConfiguration modelConfiguration, IMetaModel meta, ILocalizer localizer) {
            _transitionsEnabled = modelConfiguration.QuickActions.Enabled.Value;
            // One selection covers CheckQuickClose on four asset types, resolved against the meta
            // model.
            _checkQuickCloseAttribdefs = new AttributeSelection(
                "Story.CheckQuickClose,Defect.CheckQuickClose,Task.CheckQuickClose,Test.CheckQuickClose",
                meta);
            _isRequiredAtCloseAttrDefs =
                new AttributeSelection("Workitem.Scope.Scheme.IsRequiredAtClose", meta);
            _localizer = localizer;
        }

        public override TitleBar GetTitlebar(bool isCollapsed)
        {
            // Tooltips are resolved through Global.Loc, while the title below uses the injected
            // localizer.
            TitleBar titlebar = new TitleBar(GadgetPath, Settings.TitleClass);

            var reloadButton = new V1Span("iconButton standAlone");
            reloadButton.Attributes.Add("title", Global.Loc.Resolve("Tooltip'Refresh"));
            reloadButton.Attributes.Add("onclick", "V1.Gadgets.Refresh(event)");
            var reloadIcon = new V1Svg(new IconModel("refresh", Global.Loc.Resolve("Tooltip'Refresh"), "reload"));
            reloadButton.Add(reloadIcon);
            // Settings.Title is used as a localization key, not as display text.
            var title = new V1Span(){_localizer.Resolve(Settings.Title)}
                       as IRenderable;
            var titleContainer = new V1Span() { title, reloadButton };

            titlebar.Title = titleContainer;

            // The full-screen button is appended after the title and reload button and is tied to
            // this title bar's ID.
            titleContainer.Add(AddFullScreenModeButton(titlebar.ID));

            return titlebar;
        }

        protected override bool ShowPrintCards { get { return true; } }

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            AttributeSelection operationSelection = base.NeededOperationSelection(tgt);
            // AddActions casts these values to bool, so they must be selected for every asset type
            // the grid shows.
            operationSelection.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            operationSelection.Add(tgt.GetAttributeDefinition("CheckInactivate"));

            // The quick-close attributes are fetched only when transitions are on, matching the
            // only branch that reads CheckQuickClose.
            if(_transitionsEnabled) {
                operationSelection.Add(_checkQuickCloseAttribdefs);
                operationSelection.Add(_isRequiredAtCloseAttrDefs);
            }
            return operationSelection;
        }
        
        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            ScriptSite.Uses("V1.MenuItems");

            V1Div actionsDiv = new V1Div("asset-actions");
            actionsDiv.AddClass(ActionsButtonType.ClassName);
            cell.Add(actionsDiv);

            // Closed assets always get Reactivate. Open assets get Quick Close only when
            // transitions are on, quick close is enabled and the scheme does not require fields at
            // close. Every other case falls through to Inactivate.
            if (AssetIsClosed(asset))
            {
                V1Link reactivateLink = new V1Link { Text= Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token), Class="quick-action-text" };
                // The unboxing cast needs a non-null bool, which NeededOperationSelection makes
                // sure is fetched.
                bool checkReactivate = (bool)asset.GetAttributeValue("CheckReactivate");
                if (checkReactivate) 
                {
                    // A live link runs the type's Reactivate operation by its token. A disabled
                    // link keeps its text but has no Href.
                    reactivateLink.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token;
                }
                else
                {
                    reactivateLink.Class += " disabled";
                }
                actionsDiv.Add(reactivateLink);
            }
            else if(_transitionsEnabled && GridGadgetHelper.IsQuickCloseEnabled(asset) && !GridGadgetHelper.IsRequiredAtClose(asset))
            {
                V1Link quickCloseLink = new V1Link(){ Text = Localizer.Resolve("Link'QuickClose"), Class="quick-action-text" };
                bool checkQuickClose = (bool)asset.GetAttributeValue("CheckQuickClose");
                if (checkQuickClose)
                {
                    // A live link runs the QuickClose operation directly, with no popup.
                    quickCloseLink.Href = "operation:" + asset.AssetType.GetOperation("QuickClose").Token;
                }
                else
                {
                    quickCloseLink.Class += " disabled";
                }
                actionsDiv.Add(quickCloseLink);
            }
            else
            {
                V1Link inactivateLink = new V1Link(){ Text = Localizer.Resolve("Link'Inactivate"), Class="quick-action-text" };
                bool checkInactivate = (bool)asset.GetAttributeValue("CheckInactivate");
                if (checkInactivate)
                {
                    // Inactivate opens a popup named by the asset type token instead of running an
                    // operation directly.
                    inactivateLink.Href = "popup:Widgets/Details/Inactivate" + asset.AssetType.Token;
                }
                else
                {
                    inactivateLink.Class += " disabled";
                }
                actionsDiv.Add(inactivateLink);
            }

            // The arrow link is always the last control in the action cell.
            V1Link arrowLink = CreateArrowLink(asset);
            actionsDiv.Add(arrowLink);
        }
       
        protected override IRenderable CreateMultiActionRow(int numberOfPages) {

            // Ranking is shown only when rankable types are visible and multi-action ranking is
            // not disabled. The menu also receives the data retriever.
            var rankOptions = new RankSubmenu.Options {
                RankingVisible = AreRankableTypesVisible && !DisableMultiActionRanking,
                RankingEnabled = IsRankEnabled,
                ScopedRanking = AreAnyRankableTypesScoped,
                TotalPages = numberOfPages
            };
            return new MultiActionMenuRenderer(new TeamRoom_ListViewMultiActionMenu(DataRetriever, rankOptions), false);
        }
    }
}
