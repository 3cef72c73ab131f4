/*
 * Menu model types and helpers. MenuOption is a tree node whose children sit in a private list
 * that changes only through AddOption and ReplaceOptions. ColumnedMenuOption groups such nodes
 * into columns plus an optional footer and derives HasOptions and Selected from their children.
 * Spacers are MenuOption items with Spacer set; CollapseSpacers removes them, marks the preceding
 * kept item instead and rewrites each subtree in place. GetMenuOptions and the non-columned
 * GetMenuOption both run it before returning.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Util;
using ElviRa.Web.Persistence.ColumnMapping;
using Newtonsoft.Json;

namespace ElviRa.Web.Models.UI
{
    public class MenuOption : IMenuOption
    {
        public string HelpTopic;
        public string Text { get; set; }
        public string Description;
        public bool HasOptions => Options.Any();
        public string IconName { get; set; }
        public string ID { get; set; }
        public string Url { get; set; }
        public bool Selected { get; set; }
        public string TextTag;
        public bool Spacer;
        public IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();

        private readonly List<MenuOption> _options = new List<MenuOption>();
        public IEnumerable<MenuOption> Options => _options;
        public bool PopUp { get; set; }
        public bool NewWindow { get; set; }
        public string Color { get; set; }
        public string CssClass { get; set; }
        public string BreadcrumbString { get; set; }
        public void AddOption(MenuOption option)
        {
            _options.Add(option);
        }
        /// <summary>
        /// Clears before adding, so the argument must not be a lazy view over this option's own
        /// Options. CollapseSpacers returns a new list, which is why its result can be passed
        /// straight in.
        /// </summary>
        public void ReplaceOptions(IEnumerable<MenuOption> options)
        {
            _options.Clear();
            _options.AddRange(options);
        }

        public static readonly MenuOption Null = new MenuOption();
        public DisplayMode DisplayMode;
    }

    public class ColumnedMenuOption : IMenuOption
    {
        public IEnumerable<MenuOption> Columns => _columns;
        public MenuOption Footer { get; set; }
        /// <summary>
        /// Flattens one level: the options of every column, then of the footer when set, but not
        /// the column nodes themselves.
        /// </summary>
        public IEnumerable<MenuOption> AllOptions => (Footer != null ? Columns.Append(Footer) : Columns).SelectMany(c => c.Options);

        private readonly List<MenuOption> _columns = new List<MenuOption>();
        public IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();

        public void AddColumn(MenuOption column)
        {
            if (column != null)
            {
                _columns.Add(column);
            }
        }
        public string ID { get; set; }
        public string Text { get; set; }
        public string SecondaryCaption { get; set; }
        public string Url { get; set; }
        public string Color { get; set; }
        public string IconName { get; set; }
        public string CssClass { get; set; }
        public bool HasOptions => AllOptions.Any();
        /// <summary>
        /// True if any option inside a column or the footer is selected; the column nodes' own
        /// Selected flags are not consulted.
        /// </summary>
        public bool Selected => AllOptions.Any(o => o.Selected);

        public static readonly ColumnedMenuOption Null = new ColumnedMenuOption();
    }

    public class AvatarMenuOption : MenuOption
    {
        public string AvatarMarkup { get; }
        public AvatarMenuOption(string avatarMarkup)
        {
            AvatarMarkup = avatarMarkup;
        }
    }

    public class SidebarMenuOption : MenuOption
    {
        public SidebarDisplayMode SidebarDisplayMode;
    }

    public static class MenuOptionHelpers
    {
        public static IEnumerable<MenuOption> GetMenuOptions(this IMenuController controller)
        {
            // A null controller or null Options yields an empty sequence rather than null.
            var allItems = controller?.Options ?? Enumerable.Empty<MenuOption>();
            return CollapseSpacers(allItems);
        }

        public static ColumnedMenuOption GetMenuOption(this IColumnedMenuController controller)
        {
            return controller?.ColumnedMenuOption;
        }

        public static MenuOption GetMenuOption(this IMenuController controller)
        {
            // A null controller gives null; otherwise the option's children are collapsed in
            // place, so the controller's own MenuOption object is changed.
            var option = controller?.MenuOption;
            if (option != null)
            {
                option.ReplaceOptions(CollapseSpacers(option.Options));
            }
            return option;
        }

        /// <summary>
        /// Drops spacer items, moves their meaning onto the kept item just before them, and
        /// recurses into each kept item's children. Trace [A, spacer, spacer, B, spacer]: A is
        /// kept, the first spacer sets A.Spacer, the second finds A already marked, B is kept, the
        /// last spacer sets B.Spacer, and the trailing reset clears it, giving [A (Spacer), B].
        /// Leading spacers vanish because result is still empty when they arrive.
        /// </summary>
        public static IList<MenuOption> CollapseSpacers(IEnumerable<MenuOption> items)
        {
            var result = new List<MenuOption>();
            foreach (var item in items)
            {
                if (item.Spacer)
                {
                    var previous = result.LastOrDefault();
                    if (previous != null && !previous.Spacer)
                    {
                        previous.Spacer = true;
                    }
                }
                else
                {
                    var newSubItems = CollapseSpacers(item.Options);
                    item.ReplaceOptions(newSubItems);
                    result.Add(item);
                }
            }

            // remove the trailing spacer
            var last = result.LastOrDefault();
            if (last != null)
            {
                last.Spacer = false;
            }

            return result;
        }
    }
}
