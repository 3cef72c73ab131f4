/*
 * Returns the column names set for a card's left side, right side, tab and header.
 */
namespace ElviRa.Web.Gadgets
{
    public interface ICustomColumnConfiguration
    {
        string GetLeftSideColumnName();
        string GetRightSideColumnName();
        string GetTabColumnName();
        string GetCardHeaderColumnName();
    }
}
