/*
 * Renders the per-row action links for a grid that holds both applications and their grants.
 * NeededOperationSelection adds IsRevoked to the loaded attributes so each row carries the flag
 * that both action builders read. AddActions asks the application service what kind of asset the
 * row is and hands the row to the application builder or the grant builder. Application rows get
 * an edit link and the arrow link. Grant rows get a single revoke link. A revoked row still shows
 * its link, but with no Href and with the disabled class.
 */
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Gadgets
{
    public class Admin_Applications_GridGadget : GridGadget
    {
        private readonly ApplicationService _applicationService;

        public Admin_Applications_GridGadget(ApplicationService applicationService)
        {
            _applicationService = applicationService;
        }

        protected override AttributeSelection NeededOperationSelection(IAssetType tgt)
        {
            var select = base.NeededOperationSelection(tgt);
            // Both action builders cast GetAttributeValue("IsRevoked") straight to bool, so this
            // attribute has to be in the selection for every row.
            select.Add(tgt.GetAttributeDefinition("IsRevoked"));
            return select;
        }

        /// <summary>
        /// Builds the actions cell for an application row: an edit link, then the arrow link from
        /// CreateArrowLink.
        /// </summary>
        void AddApplicationActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            var rightBar = new V1Div("asset-actions");
            rightBar.AddClass(ActionsButtonType.ClassName);
            cell.Add(rightBar);
            var editText = Localizer.Resolve("Link'Edit'Application");
            var editLink = new V1Link { Text = editText, Class = "quick-action-text" };
            var isRevoked = (bool)asset.GetAttributeValue("IsRevoked");
            // Revoked is checked before read-only, so a revoked application that is still writable
            // gets a disabled edit link with no popup target.
            if (isRevoked)
            {
                editLink.AddClass("disabled");
            }
            else if (!Helper.IsReadOnly(asset))
            {
                // The popup path ends with the asset type token, so each asset type opens its own
                // QuickEdit widget.
                editLink.Href = "popup:Widgets/Details/QuickEdit" + asset.AssetType.Token;
            }
            else
            {
                editLink.Class += " disabled";
            }
            rightBar.Add(editLink);
            var link = CreateArrowLink(asset);
            rightBar.Add(link);
        }

        /// <summary>
        /// Builds the actions cell for a grant row: one revoke link and no arrow link.
        /// </summary>
        void AddGrantActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            var revokeLink = new V1Link { Text = Localizer.Resolve("Link'Revoke'Grant"), Class = "quick-action-text" };
            var isRevoked = (bool)asset.GetAttributeValue("IsRevoked");
            if (isRevoked)
            {
                revokeLink.AddClass("disabled");
            }
            else
            {
                // The href is the "operation:" prefix plus the token of the Revoke operation
                // looked up on the asset's own type.
                revokeLink.Href = "operation:" + asset.AssetType.GetOperation("Revoke").Token;
            }
            var rightBar = new V1Div("asset-actions") { revokeLink };
            rightBar.AddClass(ActionsButtonType.ClassName);
            cell.Add(rightBar);
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            // Registers the V1.MenuItems script before either builder adds links, so it is in
            // place for both kinds of row.
            ScriptSite.Uses("V1.MenuItems");
            if (_applicationService.IsApplicationAsset(asset))
            {
                AddApplicationActions(parent, asset, cell);
                // The return stops application rows from also getting the grant actions below.
                return;
            }
            AddGrantActions(parent, asset, cell);
        }
    }
}
