/*
 * Writes the order-by token of a query and of its nested queries into a profile tree, clearing the
 * value where a query has no ordering.
 */
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web {
	public class Query2Writer {
		const string OrderByTokenString = "OrderByToken";

		public void WriteSort(IQuery2 query, Query2Builder q2b) {
			WriteSort(query, q2b.Config);
		}

		private void WriteSort(IQuery2 query, IProfile target) {
			SaveQuerySort(query, target);
			// Profiles under SubQueries are matched to queries by position: group queries first,
			// in order, then the single SubQuery if present.
			var pr = new EnumeratedProfile(target["SubQueries"]);
			int i = 0;
			foreach(var subquery in query.GroupQueries) {
				SaveQuerySort(subquery, pr.ElementAt(i++));
			}
			if(null != query.SubQuery) {
				SaveQuerySort(query.SubQuery, pr.ElementAt(i++));
			}
		}

		private void SaveQuerySort(IQuery2 query, IProfile querynode) {
			var orderProfile = querynode[OrderByTokenString];
			if((null != query.OrderBy) && (query.OrderBy.Count > 0)) {
				var orderToken = query.OrderBy.Token;
				if(orderProfile.Value != orderToken)
					orderProfile.Value = orderToken;
			} else {
				orderProfile.Value = null;
			}
		}
	}
}
