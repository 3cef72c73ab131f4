/*
 * Gives the color palette for a color-by relation and adds the color-by field to a query.
 */
using ElviRa.Web.Gadgets.TaskBoard;

namespace ElviRa.Web.Gadgets.Boards
{
    public interface IBoardColorService
    {
        BoardColorPalette GetPaletteFor(IAttributeDefinition colorByRelation);
        void AddColorByFieldTo(IQuery2 storyQuery);
    }
}
