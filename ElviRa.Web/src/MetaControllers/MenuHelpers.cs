/*
 * Finds the menu that contains a menu item.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class MenuHelpers
    {
        public static Menu ParentOf(MenuItem item)
        {
            // For a Menu, ParentColumnedMenu is tried first, then FooterParent; if both are null,
            // or the item is not a Menu, ParentMenu is used.
            var parentColumnedMenu = item as Menu;
            return parentColumnedMenu?.ParentColumnedMenu ?? parentColumnedMenu?.FooterParent
                   ?? item.ParentMenu;
        }
    }
}
