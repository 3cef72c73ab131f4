/*
 * Basic board service that also returns color list items and values for a given workitem type.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Gadgets.Boards
{
    public interface ITaskTestBoardListValues : IBasicBoardService
    {
        List<TaskAndTestBoardColorListItem> GetTaskListsAndValues(IAssetType workitemType);
    }
}
