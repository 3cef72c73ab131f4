/*
 * Returns the boolean fixed at construction from both Evaluate overloads, ignoring any arguments.
 */
namespace ElviRa.Web.Predicates
{
    public class ConstantPredicate : Predicate
    {
        private bool _value;

        public ConstantPredicate(bool value)
        {
            _value = value;
        }

        public override bool Evaluate()
        {
            return _value;
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }
    }
}
