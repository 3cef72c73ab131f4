/*
 * Fixed description of the column in which each row type draws its load-trend graph icon. It has
 * an empty heading, right justification, no sorting or hover, and is always valid.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class CapacityPlanningReportIconColumn : IColumn {
        /// <summary>
        /// The shown rows match this column by its type, not by this name.
        /// </summary>
        public string Name {
            get { return "CapacityPlanningReportIconColumn"; }
        }

        public string Heading {
            get { return string.Empty; }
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
            get { return Justification.Right; }
        }

        public string CssClass {
            get { return null; }
        }
    }
}
