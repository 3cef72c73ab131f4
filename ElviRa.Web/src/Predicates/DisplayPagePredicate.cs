/*
 * Passes when this predicate's "Name" setting appears in the comma-separated "ShowPages" app
 * setting. A missing setting fails.
 */
using System.Configuration;

namespace ElviRa.Web.Predicates {
	public class DisplayPagePredicate : Predicate {
		public override bool Evaluate(PredicateArguments args) {
			string pages = ConfigurationManager.AppSettings["ShowPages"];

			if(pages == null) {
				return false;
			}

			string pagename = this.Config["Name"].Value;
			// Matching is exact and case-sensitive with no trimming, so "A, B" holds " B", not
			// "B".
			string[] names = pages.Split(',');
			foreach(string name in names) {
				if(name == pagename) {
					return true;
				}
			}

			return false;
		}

	} // end of public class DisplayPagePredicate : Predicate
} // end of namespace ElviRa.Web.Predicates
