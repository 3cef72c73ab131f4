/*
 * Short string codes that tell the menu controller factory which navigation area a menu belongs
 * to.
 */
namespace ElviRa.Web.MetaControllers
{
    public static class NavTypeValues
    {
        public static string AdminNav => "a";
        public static string MainNav => "m";
        public static string SideBar => "b";
        public static string ConversationLiteSideBar => "cl";
        public static string SiteNavigator => "s";

        public static string Unknown => "x";
    }
}
