namespace ElviRa.Web.Gadgets.Boards
{
    /// <summary>
    /// The test board's settings, per scope or per team room.
    /// </summary>
    public interface ITestBoardService : ITaskTestBoardListValues
    {
    }
}
