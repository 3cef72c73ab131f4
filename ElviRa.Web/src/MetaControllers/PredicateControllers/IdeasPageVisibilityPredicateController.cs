/*
 * Decides whether a given tab of the Ideas page is shown. The abstract base runs the shared steps:
 * it returns false when Ideas is disabled. Otherwise it fetches the visible tabs for the current
 * member's momentless context token and hands the IdeasTabs result to the subclass. Each of the
 * three subclasses only selects one flag from that result.
 */
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public abstract class IdeasPageVisibilityPredicateController : IPredicateController
    {
        private readonly IIdeasService _ideasService;
        private readonly IContextManager _contextManager;
        private readonly IDataRetriever _dataRetriever;

        protected IdeasPageVisibilityPredicateController(IIdeasService ideasService, IContextManager contextManager, IDataRetriever dataRetriever)
        {
            _ideasService = ideasService;
            _contextManager = contextManager;
            _dataRetriever = dataRetriever;
        }

        public bool Evaluate()
        {
            // Returns early, so neither the member context nor GetVisibleTabs is touched while
            // Ideas is disabled.
            if (!_ideasService.IsEnabled)
            {
                return false;
            }

            // The momentless form of the member context supplies the token that GetVisibleTabs is
            // keyed on.
            var memberContext = _contextManager.MemberContext.Momentless;

            var tabs = _ideasService.GetVisibleTabs(memberContext.Token);
            return IsDesiredTabVisible(tabs);
        }

        /// <summary>
        /// Each subclass chooses which IdeasTabs flag answers the predicate. This is only reached
        /// when Ideas is enabled.
        /// </summary>
        protected abstract bool IsDesiredTabVisible(IdeasTabs tabs);
    }

    /// <summary>
    /// Passes when the visible tabs include the ideas list.
    /// </summary>
    public class ShowIdeasListPredicateController : IdeasPageVisibilityPredicateController
    {
        public ShowIdeasListPredicateController(IIdeasService ideasService, IContextManager contextManager, IDataRetriever dataRetriever) : base(ideasService, contextManager, dataRetriever)
        {
        }

        protected override bool IsDesiredTabVisible(IdeasTabs tabs)
        {
            return tabs.ShowIdeasList;
        }
    }

    /// <summary>
    /// Passes when the visible tabs include the forums list.
    /// </summary>
    public class ShowForumsListPredicateController : IdeasPageVisibilityPredicateController
    {
        public ShowForumsListPredicateController(IIdeasService ideasService, IContextManager contextManager, IDataRetriever dataRetriever) : base(ideasService, contextManager, dataRetriever)
        {
        }

        protected override bool IsDesiredTabVisible(IdeasTabs tabs)
        {
            return tabs.ShowForumsList;
        }
    }

    /// <summary>
    /// Passes when the visible tabs include the users list.
    /// </summary>
    public class ShowIdeaUsersListPredicateController : IdeasPageVisibilityPredicateController
    {
        public ShowIdeaUsersListPredicateController(IIdeasService ideasService, IContextManager contextManager, IDataRetriever dataRetriever) : base(ideasService, contextManager, dataRetriever)
        {
        }

        protected override bool IsDesiredTabVisible(IdeasTabs tabs)
        {
            return tabs.ShowUsersList;
        }
    }
}
