/*
 * Returns the configured "Value" parsed as a boolean; bool.Parse throws on null or on text other
 * than true or false.
 */
namespace ElviRa.Web.Predicates
{
    public class SimplePredicate : Predicate
    {
        public override bool Evaluate()
        {
            return bool.Parse(Config["Value"].Value);
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }
    }
}
