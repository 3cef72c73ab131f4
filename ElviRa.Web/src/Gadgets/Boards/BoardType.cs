/*
 * Board kinds with explicit integers 0 to 4; StoryBoard is 0 and so is the default value.
 */
namespace ElviRa.Web.Gadgets.Boards
{
    public enum BoardType
    {
        StoryBoard = 0,
        EpicBoard = 1,
        TaskBoard = 2,
        TestBoard = 3,
        RequestBoard = 4,
    }
}
