/*
 * Supplies the task board in two forms: one whose customizations are stored against the primary
 * scope and one stored against the team room. Each only fixes BoardType to TaskBoard; the key and
 * permission rules come from its base class.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Gadgets.Boards
{
    /// <summary>
    /// Scope variant: customizing requires "EditScope" on the primary scope.
    /// </summary>
    public class TaskBoardForScope : BoardServiceForScope, ITaskBoardService
    {
        public TaskBoardForScope(IContextManager contextManager, ISecurityProvider securityProvider, IRetrieveData services, IMetaModel meta, IBoardConfigService reader)
            : base(contextManager, securityProvider, services, meta, reader) { }

        public override BoardType BoardType
        {
            get
            {
                return BoardType.TaskBoard;
            }
        }
    }

    /// <summary>
    /// Room variant: stored under the room's token, but permission is checked as "EditRoom" on the
    /// primary scope.
    /// </summary>
    public class TaskBoardForTeamRoom : BoardServiceForTeamRoom, ITaskBoardService
    {
        public TaskBoardForTeamRoom(IContextManager contextManager, ISecurityProvider securityProvider, IRetrieveData services, IMetaModel meta, IBoardConfigService reader)
            : base(contextManager, securityProvider, services, meta, reader) { }

        public override BoardType BoardType
        {
            get
            {
                return BoardType.TaskBoard;
            }
        }
    }
}
