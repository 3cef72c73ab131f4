using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Idea forums use the base model builder behaviour and add no relations, tab bar or quick
    /// action.
    /// </summary>
    public class IdeaForumModelBuilder : ModelBuilder<IdeaForumHoverViewModel, IdeaForumSummaryViewModel>
    {
        public IdeaForumModelBuilder(IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService) : base(database, streamService, memberService, linkService)
        {}

        public override object Relations(string oidToken)
        {
            return null;
        }

        public override QuickAction QuickAction(string oidToken)
        {
            return Models.QuickAction.NullQuickAction;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            return null;
        }
    }
}
