/*
 * Admin grid gadget for publications, with a per-row delete link and a publication-specific
 * multi-action menu row.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
    public class PublicationAdminGridGadget : GridGadget
    {
        protected override AttributeSelection NeededOperationSelection(IAssetType tgt)
        {
            var selection = base.NeededOperationSelection(tgt);
            selection.Add(tgt.GetAttributeDefinition("IsDeletable"));
            return selection;
        }

        /// <summary>
        /// The actions container goes into the cell first, and the finished link is appended to it
        /// last. A deletable row links straight to the Delete operation through the operation:
        /// scheme, with no confirm modal. A non-deletable row gets " disabled" appended to its
        /// class string.
        /// </summary>
        protected override void AddActions(Asset parent, Asset asset, V1ControlRenderer cell)
        {
            ScriptSite.Uses("V1.MenuItems");
            var actionsButton = new V1Div("asset-actions");
            actionsButton.AddClass(ActionsButtonType.ClassName);
            cell.Add(actionsButton);

            var deleteLink = new V1Link
            {
                Text = Localizer.Resolve("Link'Delete'" + asset.AssetType.Token),
                Class = "quick-action-text"
            };

            bool isDeletable = (bool)asset.GetAttributeValue("IsDeletable");

            if (isDeletable) {
                deleteLink.Href = "operation:" + asset.AssetType.GetOperation("Delete").Token;
            } else {
                deleteLink.Class += " disabled";
            }
            
            actionsButton.Add(deleteLink);
        }

        /// <summary>
        /// Replaces the base multi-action row with a renderer over a new
        /// PublicationMultiActionMenu, passing false as the renderer's second argument.
        /// </summary>
        protected override IRenderable CreateMultiActionRow(int numberOfPages)
        {
            var publicationMultiActionMenu = new PublicationMultiActionMenu();
            return new MultiActionMenuRenderer(publicationMultiActionMenu, false);
        }
    }

}
