/*
 * A predicate controller whose Evaluate returns true no matter the context.
 */
namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class AlwaysTruePredicateController: IPredicateController
    {
        public bool Evaluate()
        {
            return true;
        }
    }
}
