/*
 * One grid column: name and heading, validity, sort and hover options with a hover URL, sort
 * order, justification and CSS class; IGridInfo holds an array of these.
 */
namespace ElviRa.Web.Gadgets
{
    public interface IColumn
    {
        string Name { get;  }
        string Heading { get; }
        bool IsValid { get; }
        bool IsSortable { get; }
        bool IsHoverable { get; }
        string HoverUrl { get; }
        ColumnSelection.ColumnSort SortOrder { get; }
        Justification Justify { get; }
        string CssClass { get; }
    }
}
