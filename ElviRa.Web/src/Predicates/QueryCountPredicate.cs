/*
 * Runs the configured query and compares the number of returned assets with "Value", using the
 * "Test" operator.
 */
namespace ElviRa.Web.Predicates {
	public class QueryCountPredicate : BaseQueryPredicate {
		public override bool Evaluate() {
			// Query is built from Arguments, which the base Evaluate(args) sets before calling
			// this method.
			IQuery2 query = Query;
			QueryResult result = Global.ServicesFrontEnd.Retrieve(query);

			string _val = this.Config["Value"].Value;
			string _comp = this.Config["Test"].Value;
			ValueTest comp = (ValueTest) System.Enum.Parse(typeof(ValueTest),_comp);

			int count = result.Assets.Count;
			int val = int.Parse(_val);
			return CompareValues(count,comp,val);
		}
	} // end of public class QueryCountPredicate : BaseQueryPredicate
} // end of namespace ElviRa.Web.Predicates
