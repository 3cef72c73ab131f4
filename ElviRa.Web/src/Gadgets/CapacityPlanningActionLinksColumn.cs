/*
 * Unsortable, non-hoverable, right-justified column with an empty heading, styled
 * "CapacityPlanningActions"; CapacityPlanningGridInfoBase adds it as the last column.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public class CapacityPlanningActionLinksColumn : IColumn
    {
        public string Name
        {
            get { return "CapcityPlanActionLinks"; }
        }

        public string Heading
        {
            get { return string.Empty; }
        }

        public bool IsValid
        {
            get { return true; }
        }

        public bool IsSortable
        {
            get { return false; }
        }

        public bool IsHoverable
        {
            get { return false; }
        }

        public string HoverUrl
        {
            get { return null; }
        }

        public ColumnSelection.ColumnSort SortOrder
        {
            get { return ColumnSelection.ColumnSort.None; }
        }

        public Justification Justify
        {
            get { return Justification.Right; }
        }

        public string CssClass
        {
            get { return "CapacityPlanningActions"; }
        }
    }
}
