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
    public class QuickListGridGadget : GridGadget
    {
        protected override bool ShowPrintCards { get { return true; } }

        /// <summary>
        /// This menu takes no rank options, so the page count is not used.
        /// </summary>
        protected override IRenderable CreateMultiActionRow(int numberOfPages)
        {
            ScriptSite.Uses("V1.MenuItems");

            return new MultiActionMenuRenderer(new QuickTestList_MultiActionMenu(), false);
        }
    }
}
