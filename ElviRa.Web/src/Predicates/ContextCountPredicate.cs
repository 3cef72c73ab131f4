/*
 * Counts the non-deleted assets of the configured "AssetType" within the context that the source
 * widget adds to the query. It then compares that count with "Value" using the "Test" operator.
 */
namespace ElviRa.Web.Predicates {
	public class ContextCountPredicate : Predicate {
		public override bool Evaluate(PredicateArguments args) {
			Arguments = args;

			string type = this.Config["AssetType"].Value;

			string _val = this.Config["Value"].Value;

			string _comp = this.Config["Test"].Value;
			// "Test" must be a ValueTest member name such as "GreaterThan", or its number.
			// Enum.Parse is case-sensitive here and throws on anything else.
			ValueTest comp = (ValueTest) System.Enum.Parse(typeof(ValueTest),_comp);

			IAssetType assetType = this.Meta.GetAssetType(type);
			IQuery2 query = new Query2(assetType);
			query.Filter.Exclude(assetType.GetAttributeDefinition("AssetState"), AssetState.Deleted);
			// An empty selection loads no attributes, since only the number of returned assets is
			// used.
			query.Selection = new AttributeSelection();

			args.Source.BubbleQuery2(query);
			QueryResult result = Global.ServicesFrontEnd.Retrieve(query);

			int count = result.Assets.Count;
			int val = int.Parse(_val);
			return CompareValues(count,comp,val);
		}
	} // end of public class ContextCountPredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
