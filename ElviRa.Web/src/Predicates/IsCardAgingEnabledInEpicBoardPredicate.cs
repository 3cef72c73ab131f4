/*
 * Reports whether card aging is on for the epic board instance tied to Global.FilterMeta.Context.
 * The overload that takes arguments ignores them and delegates to the parameterless one, so both
 * give the same answer.
 */
using ElviRa.Web.Gadgets.EpicBoard;

namespace ElviRa.Web.Predicates
{
    public class IsCardAgingEnabledInEpicBoardPredicate : Predicate
    {
        private readonly IEpicBoardService _epicBoardService;

        public IsCardAgingEnabledInEpicBoardPredicate(IEpicBoardService epicBoardService)
        {
            _epicBoardService = epicBoardService;
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }

        public override bool Evaluate()
        {            
            return _epicBoardService.ForInstance(Global.FilterMeta.Context).IsCardAgingEnabled;
        }
    }
}
