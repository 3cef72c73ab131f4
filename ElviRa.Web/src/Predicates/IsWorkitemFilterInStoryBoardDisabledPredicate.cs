/*
 * Reports whether the story board service has filtering by workitem type disabled. The overload
 * that takes arguments ignores them and delegates to the parameterless one, so both give the same
 * answer.
 */
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Predicates
{
    public class IsWorkitemFilterInStoryBoardDisabledPredicate: Predicate
    {
        private readonly IStoryBoardService _storyBoardService;

        public IsWorkitemFilterInStoryBoardDisabledPredicate(IStoryBoardService storyBoardService)
        {
            _storyBoardService = storyBoardService;
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }

        public override bool Evaluate()
        {
            return _storyBoardService.IsFilteringByWorkitemTypeDisabled();
        }
    }
}
