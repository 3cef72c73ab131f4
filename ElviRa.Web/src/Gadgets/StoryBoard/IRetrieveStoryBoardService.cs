/*
 * Returns an IStoryBoardService.
 */
namespace ElviRa.Web.Gadgets.StoryBoard
{
    public interface IRetrieveStoryBoardService
    {
        IStoryBoardService GetService();
    }
}
