/*
 * Evaluates true when the current request carries the named parameter, as found by HttpRequest's
 * indexer. When Value is configured, the parameter's text must also contain it.
 */
using System.Web;

namespace ElviRa.Web.Predicates
{
    public class UrlContainsParameter : Predicate
    {
        private string Parameter
        {
            get
            {
                return Config["Parameter"].Value;
            }
        }

        private string Value
        {
            get
            {
                return Config["Value"].Value;
            }
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }

        public override bool Evaluate()
        {
            string val = HttpContext.Current.Request[Parameter];
            if (val == null)
            {
                return false;
            }

            // The test is an ordinal substring match; for example, Value "ab" matches "xaby" but
            // not "AB".
            if (Value != null && !val.Contains(Value))
            {
                return false;
            }

            return true;
        }
    }
}
