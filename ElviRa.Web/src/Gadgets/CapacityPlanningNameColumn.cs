/*
 * Fixed description of the name column, which rows detect by type to render team, member or total
 * names; it is left-justified, unsortable, not hoverable and always valid.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class CapacityPlanningNameColumn : IColumn {

        public string Name {
            get { return "Name"; }
        }

        /// <summary>
        /// The heading is a raw key in the same quote-separated form the rows pass to
        /// Localizer.Resolve; this class resolves nothing.
        /// </summary>
        public string Heading {
            get { return "ColumnHeading'CapacityTitle"; }
        }

        public bool IsValid {
            get { return true; }
        }

        public bool IsSortable {
            get { return false; }
        }

        public bool IsHoverable {
            get { return false; }
        }

        public string HoverUrl {
            get { return null; }
        }

        public ColumnSelection.ColumnSort SortOrder {
            get { return ColumnSelection.ColumnSort.None; }
        }

        public Justification Justify {
            get { return Justification.Left; }
        }

        public string CssClass {
            get { return null; }
        }

    }
}
