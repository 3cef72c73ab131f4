/*
 * Describes a grid column with fixed behaviour: it is always valid, centred and unsorted. Name,
 * Heading, CssClass and the sort and hover properties have private setters that nothing in the
 * class assigns, so they stay null or false.
 */
using ElviRa.Meta;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
    public class CapacityPlanningAdditionalTeamAlertColumn : IColumn
    {
        public string Name { get; private set; }
        public string Heading { get; private set; }
        public bool IsValid { get { return true; } }
        public bool IsSortable { get; private set; }
        public bool IsHoverable { get; private set; }
        public string HoverUrl { get; private set; }
        public ColumnSelection.ColumnSort SortOrder { get { return ColumnSelection.ColumnSort.None; } }
        public Justification Justify { get { return Justification.Center; } }
        public string CssClass { get; private set; }
    }
}
