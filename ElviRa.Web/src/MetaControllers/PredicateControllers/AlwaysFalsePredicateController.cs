/*
 * A predicate controller whose Evaluate returns false no matter the context.
 */
namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class AlwaysFalsePredicateController: IPredicateController
    {
        public bool Evaluate()
        {
            return false;
        }
    }
}
