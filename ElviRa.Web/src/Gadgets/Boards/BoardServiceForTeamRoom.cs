/*
 * Base for board services whose customizations belong to the current team room: settings are
 * stored under the room's token.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Gadgets.Boards
{
    public abstract class BoardServiceForTeamRoom : BasicBoardService
    {
        public BoardServiceForTeamRoom(IContextManager contextManager, ISecurityProvider securityProvider, IRetrieveData services, IMetaModel meta, IBoardConfigService reader) : base(contextManager, securityProvider, services, meta, reader) { }

        public override string CustomizationKey
        {
            get { return ContextManager.RoomContext.Token; }
        }

        public override bool CanMemberCustomizeBoard
        {
            get
            {
                // Permission is checked as "EditRoom" against the primary scope context rather
                // than the room, so a room board with no primary scope is never customizable.
                return PrimaryScopeContext.IsNull == false && SecurityProvider.HasRight("EditRoom", PrimaryScopeContext);
            }
        }
    }
}
