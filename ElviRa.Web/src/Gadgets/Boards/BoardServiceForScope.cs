/*
 * Base for board services whose saved customizations belong to the primary scope: the scope's
 * token is the storage key and the "EditScope" right on that scope controls who may change them.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Gadgets.Boards
{
    public abstract class BoardServiceForScope : BasicBoardService
    {
        public BoardServiceForScope(IContextManager contextManager, ISecurityProvider securityProvider, IRetrieveData services, IMetaModel meta, IBoardConfigService reader) : base(contextManager, securityProvider, services, meta, reader) { }

        public override string CustomizationKey
        {
            get { return PrimaryScopeContext.Token; }
        }

        public override bool CanMemberCustomizeBoard
        {
            get
            {
                // The && stops before HasRight when no scope is set, so without a primary scope
                // nobody may customize the board.
                return PrimaryScopeContext.IsNull == false && SecurityProvider.HasRight("EditScope", PrimaryScopeContext);
            }
        }
    }
}
