namespace ElviRa.Web.Predicates {
	/// <summary>
	/// Base for predicates that run a query built from the "Query" config; the query is built once
	/// and cached.
	/// </summary>
	public class BaseQueryPredicate : Predicate {
		private IQuery2 _query;
		protected IQuery2 Query {
			get {
				if(_query == null) {
					// The source widget's bubble list, when present, is passed to the builder;
					// Arguments must be set before the first read.
					Query2Builder builder = new Query2Builder(this.Config["Query"], this.Meta, (
						(Arguments.Source == null) ? null : Arguments.Source.BubbleList
						));
					_query = builder.Query();
				}
				return _query;
			}
		}
	} // end of public class BaseQueryPredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
