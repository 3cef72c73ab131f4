
/*
 * Adds apply-filter behavior: a flag to skip refreshing the board and a callback function name.
 */
namespace ElviRa.Web.Filters {
    public interface IClientControlFilterRenderer : IClientDirectSelectionFilter {
        bool ShouldNotRefreshBoardOnApplyFilter { get; }

        string CallbackFunctionOnApplyFilter { get; }
    }
}
