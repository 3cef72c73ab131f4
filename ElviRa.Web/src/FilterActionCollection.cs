/*
 * Parses a comma-separated, case-insensitive list of FilterAction names; null or empty gives an
 * empty list, and an unknown or empty name throws from Enum.Parse.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web {
	public class FilterActionCollection : List<FilterAction> {
		public FilterActionCollection(string token) {
			if(string.IsNullOrEmpty(token)) {
				return;
			}

			string[] actions = token.Split(',');

			foreach(string action in actions) {
				FilterAction filterAction = (FilterAction)Enum.Parse(typeof(FilterAction), action, true);
				Add(filterAction);
			}
		}
	}
}
