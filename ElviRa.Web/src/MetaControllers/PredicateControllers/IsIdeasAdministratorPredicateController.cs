/*
 * Asks the ideas service whether the member behind the current momentless member context token is
 * an Ideas administrator. Unlike the Ideas page visibility predicates, it does not first check
 * whether Ideas is enabled.
 */
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsIdeasAdministratorPredicateController : IPredicateController
    {
        private readonly IIdeasService _ideasService;
        private readonly IContextManager _contextManager;

        public IsIdeasAdministratorPredicateController(IIdeasService ideasService, IContextManager contextManager)
        {
            _ideasService = ideasService;
            _contextManager = contextManager;
        }
        public bool Evaluate()
        {    
            var memberContext = _contextManager.MemberContext.Momentless;

            return _ideasService.IsIdeasAdministrator(memberContext.Token);
        }
    }

}
