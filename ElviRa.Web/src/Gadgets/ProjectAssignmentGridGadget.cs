/*
 * Project assignment grid gadget that accepts drops only on assets Helper reports as not
 * read-only, marks qualifying rows as drag sources, and replaces the multi-action row with a
 * member multi-action menu.
 */
using ElviRa.Web.Models;
using System;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    class ProjectAssignmentGridGadget : GridGadget
    {
        protected override bool CanAddDragTarget(Asset asset)
        {
            return !Helper.IsReadOnly(asset);
        }

        /// <summary>
        /// Only persisted rows can be dragged, and only outside add-row and edit-toggle requests.
        /// Closed rows are flagged so the client can treat them differently.
        /// </summary>
        protected override void WireDragBehavior(Asset parent, Asset asset, GridRow row, bool assetIsClosed)
        {
            // Besides being persisted, the asset's type must be an ancestor or descendant of one
            // of DragableTypes.
            if (!asset.Oid.IsNull && !GridGadgetRequest.AddRowOnly && !GridGadgetRequest.ToggleEdit &&
                DragableTypes.IncludesAncestorOrDescendantOf(asset.AssetType))
            {
                row.AddClass("draggable");
                row.Attributes.Add("dragsource", "V1.Gadgets.Grid.DragSource(this)");
                if (assetIsClosed)
                {
                    // Boolean.TrueString lower-cased gives the attribute value "true".
                    row.Attributes.Add("_v1_closed", Boolean.TrueString.ToLower());
                }
            }
        }

        protected override IRenderable CreateMultiActionRow(int numberOfPages)
        {
            // The V1.MenuItems script is registered before the menu renderer is returned.
            ScriptSite.Uses("V1.MenuItems");
            return new MultiActionMenuRenderer(
                new ProjectAssignmentMemberMultiActionMenu(),
                false);
        }
    }
}
