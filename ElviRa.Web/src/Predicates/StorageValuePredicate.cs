/*
 * Evaluates true when the request-storage entry named by Variable equals Value. The comparison is
 * ordinal and case-sensitive, and a null entry equals a null setting.
 */
namespace ElviRa.Web.Predicates
{
    public class StorageValuePredicate : Predicate
    {
        private string Variable
        {
            get
            {
                return Config["Variable"].Value;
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
            string val = RequestStorage[Variable].Value;
            if (val == Value)
            {
                return true;
            }
            return false;
        }
    }
}
