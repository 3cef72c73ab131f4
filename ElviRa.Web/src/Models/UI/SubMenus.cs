/*
 * Read-only pairing of grouped submenu options with a prefix, both fixed at construction.
 */
namespace ElviRa.Web.Models.UI
{
    using System.Collections.Generic;

    public class SubMenus
    {
        public SubMenus(IEnumerable<IEnumerable<MenuOption>> options, string prefix)
        {
            Prefix = prefix;
            Options = options;
        }

        public IEnumerable<IEnumerable<MenuOption>> Options { get; }
        public string Prefix { get; }
    }
}
