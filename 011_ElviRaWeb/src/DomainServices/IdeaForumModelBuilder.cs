using ElviRa.Web.Models;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Idea forums use the base model builder behaviour unchanged.
    /// </summary>
    public class IdeaForumModelBuilder : ModelBuilder<IdeaForumHoverViewModel, IdeaForumSummaryViewModel>
    {
        public IdeaForumModelBuilder(IDatabase database, IStreamService streamService, IMemberService memberService, ILinkService linkService) : base(database, streamService, memberService, linkService)
        {}
    }
}
