namespace ElviRa.Web.Gadgets.Boards
{
    /// <summary>
    /// The task board's settings, per scope or per team room.
    /// </summary>
    public interface ITaskBoardService : ITaskTestBoardListValues
    {
    }
}
