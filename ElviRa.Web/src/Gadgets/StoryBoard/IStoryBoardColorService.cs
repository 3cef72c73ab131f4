/*
 * Story board coloring that adds color info for one asset to the shared color service.
 */
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.Boards;

namespace ElviRa.Web.Gadgets.StoryBoard
{
    public interface IStoryBoardColorService : IBoardColorService
    {
        ColorByInfo ColorByInfoFor(Asset asset);
    }
}
