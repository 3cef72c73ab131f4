/*
 * Grid gadget whose row actions hold a single delete link, which is enabled only when the row's
 * asset reports IsDeletable.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Helpers;
using System;

namespace ElviRa.Web.Gadgets
{
    public class MyHomeRoomLobbyList_GridGadget : GridGadget
    {
        private readonly IUrlHelper _urlHelper;
        public MyHomeRoomLobbyList_GridGadget(IUrlHelper urlHelper)
        {
            _urlHelper = urlHelper;
        }

        /// <summary>
        /// IsDeletable is added to the selection because AddActions casts it straight to bool for
        /// every row.
        /// </summary>
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt)
        {
            var selection = base.NeededOperationSelection(tgt);
            selection.Add(tgt.GetAttributeDefinition("IsDeletable"));
            return selection;
        }

        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            ScriptSite.Uses("V1.MenuItems");

            var deleteLink = new V1Link
            {
                Text = Localizer.Resolve("Link'Delete'" + asset.AssetType.Token),
                Class = "quick-action-text"
            };

            bool isDeletable = (bool)asset.GetAttributeValue("IsDeletable");

            // A deletable row gets an mvcoperation link to its type's Delete operation. Data
            // attributes point the link at the ConfirmDelete action, lock the modal and ask for
            // the gadget to refresh. Otherwise the link is still shown but marked disabled.
            if (isDeletable)
            {
                deleteLink.Href = "mvcoperation:" + asset.AssetType.GetOperation("Delete").Token;
                deleteLink.Attributes.Add("data-url", _urlHelper.Action("ConfirmDelete", asset.AssetType.ToString()));
                deleteLink.Attributes.Add("data-modal-locked", "true");
                deleteLink.Attributes.Add("data-refresh-gadget", "true");
            }
            else
            {
                deleteLink.AddClass("disabled");
            }

            var actionsButton = new V1Div("asset-actions") { deleteLink };
            actionsButton.AddClass(ActionsButtonType.ClassName);
            cell.Add(actionsButton);
        }
    }
}
