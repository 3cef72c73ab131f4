/*
 * Mirrors the task board pair for the test board: a scope-keyed service and a team-room-keyed
 * service that differ from the task board services only in returning TestBoard as BoardType. Each
 * inherits the customization key and permission check from its base class.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Gadgets.Boards
{
    /// <summary>
    /// Scope variant: the primary scope's token is the key, and customizing needs "EditScope" on
    /// it.
    /// </summary>
    public class TestBoardForScope : BoardServiceForScope, ITestBoardService
    {
        public TestBoardForScope(IContextManager contextManager, ISecurityProvider securityProvider, IRetrieveData services, IMetaModel meta, IBoardConfigService reader)
            : base(contextManager, securityProvider, services, meta, reader) { }

        public override BoardType BoardType
        {
            get
            {
                return BoardType.TestBoard;
            }
        }
    }

    /// <summary>
    /// Room variant: the room token is the key, and customizing needs "EditRoom" on the primary
    /// scope.
    /// </summary>
    public class TestBoardForTeamRoom : BoardServiceForTeamRoom, ITestBoardService
    {
        public TestBoardForTeamRoom(IContextManager contextManager, ISecurityProvider securityProvider, IRetrieveData services, IMetaModel meta, IBoardConfigService reader)
            : base(contextManager, securityProvider, services, meta, reader) { }

        public override BoardType BoardType
        {
            get
            {
                return BoardType.TestBoard;
            }
        }
    }
}
