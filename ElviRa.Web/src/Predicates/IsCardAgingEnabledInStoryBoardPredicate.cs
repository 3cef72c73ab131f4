/*
 * Reports the story board service's IsCardAgingEnabled flag. The overload that takes arguments
 * ignores them and delegates to the parameterless one, so both give the same answer.
 */
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Predicates
{
    public class IsCardAgingEnabledInStoryBoardPredicate : Predicate
    {
        private readonly IStoryBoardService _storyBoardService;
        
        public IsCardAgingEnabledInStoryBoardPredicate(IStoryBoardService storyBoardService)
        {
            _storyBoardService = storyBoardService;
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }

        public override bool Evaluate()
        {
            return _storyBoardService.IsCardAgingEnabled;
        }
    }
}
