/*
 * Builds the per-row action link for a personal work summary grid, by overriding GridGadget hooks.
 * AddActions picks exactly one action per row: reactivate for closed assets, quick close when
 * quick actions allow it, and inactivate otherwise. Each choice is followed by the arrow link.
 * NeededOperationSelection adds the check attributes that these branches read, and the quick-close
 * ones are added only when the flag that guards their branch is on.
 */
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets.Grids;

namespace ElviRa.Web.Gadgets {
    public class MyHome_Mywork_WorkitemSummary_GridGadget : GridGadget {
        private readonly bool _transitionsEnabled;
        private readonly AttributeSelection _checkQuickCloseAttribdefs;
        private readonly AttributeSelection _isRequiredAtCloseAttrDefs;

        public MyHome_Mywork_WorkitemSummary_GridGadget(IModelConfiguration modelConfiguration, IMetaModel meta) : base() {
            _transitionsEnabled = modelConfiguration.QuickActions.Enabled.Value;
            _checkQuickCloseAttribdefs =
                new AttributeSelection("Story.CheckQuickClose,Defect.CheckQuickClose,Task.CheckQuickClose,Test.CheckQuickClose",
                    meta);
            _isRequiredAtCloseAttrDefs = new AttributeSelection("Workitem.Scope.Scheme.IsRequiredAtClose", meta);
        }

        /// <summary>
        /// CheckReactivate and CheckInactivate are always added, because the reactivate and
        /// inactivate branches do not depend on the quick-actions flag and both cast the value read
        /// from the asset to bool.
        /// </summary>
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt) {
            var attSel = base.NeededOperationSelection(tgt);
            attSel.Add(tgt.GetAttributeDefinition("CheckReactivate"));
            attSel.Add(tgt.GetAttributeDefinition("CheckInactivate"));
            if (_transitionsEnabled) {
                attSel.Add(_checkQuickCloseAttribdefs);
                attSel.Add(_isRequiredAtCloseAttrDefs);
            }
            return attSel;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell) {
            ScriptSite.Uses("V1.MenuItems");
            var actionbtns = new V1Div("asset-actions");
            actionbtns.AddClass(ActionsButtonType.ClassName);
            cell.Add(actionbtns);
            // Closed assets are handled first, so they never reach the quick close or inactivate
            // choice. For a Story the text key is Link'Reactivate'Story, and the Href is set only
            // when CheckReactivate is true.
            if (AssetIsClosed(asset)) {
                var reactivate = new V1Link {
                    Text = Localizer.Resolve("Link'Reactivate'" + asset.AssetType.Token),
                    Class = "quick-action-text"
                };
                var enableReactivate = (bool)asset.GetAttributeValue("CheckReactivate");
                if (!enableReactivate) { reactivate.Class += " disabled"; }
                else { reactivate.Href = "operation:" + asset.AssetType.GetOperation("Reactivate").Token; }
                actionbtns.Add(reactivate);
            }
            else if (_transitionsEnabled && GridGadgetHelper.IsQuickCloseEnabled(asset) && !GridGadgetHelper.IsRequiredAtClose(asset)) {
                // This branch runs only for open assets when quick actions are on, quick close is
                // enabled for the asset, and the Scope's scheme does not require fields at close.
                // The Href is the QuickClose operation token when CheckQuickClose allows it.
                var close = new V1Link {
                    Text = Localizer.Resolve("Link'QuickClose"),
                    Class = "quick-action-text"
                };
                var enableClose = (bool)asset.GetAttributeValue("CheckQuickClose");
                if (enableClose) { close.Href = "operation:" + asset.AssetType.GetOperation("QuickClose").Token; }
                else { close.Class += " disabled"; }
                actionbtns.Add(close);
            }
            else {
                // This is the fallback for open assets that did not qualify for quick close. For a
                // Defect the popup is popup:Widgets/Details/InactivateDefect when CheckInactivate
                // is true.
                var remove = new V1Link {
                    Text = Localizer.Resolve("Link'Inactivate"),
                    Class = "quick-action-text"
                };
                var enableInactivate = (bool)asset.GetAttributeValue("CheckInactivate");
                if (enableInactivate) { remove.Href = "popup:Widgets/Details/Inactivate" + asset.AssetType.Token; }
                else { remove.Class += " disabled"; }
                actionbtns.Add(remove);
            }

            V1Link arrow = CreateArrowLink(asset);
            actionbtns.Add(arrow);
        }
    }
}
