/*
 * A popup menu item that uses the "Widgets/Popups/MoveToTheme" path. It appears only when the
 * Theme asset type is visible and is always enabled.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    public class MoveToThemeMultiAction : MultiselectPopupActionItem
    {
        public MoveToThemeMultiAction() : base("Widgets/Popups/MoveToTheme") {}

        public override bool Visible
        {
            get { return Helper.ToAssetType("Theme").IsVisible(); }
        }

        public override bool Enabled
        {
            get { return true; }
        }

        public override string Tag
        {
            get { return "Link'MovetoTheme"; }
        }
    }
}
