/*
 * Holds an issue list and an oid, and returns a CSS class that hides the no-results notice
 * whenever at least one issue is present.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models
{
    public class FilteredIssuesViewModel
    {
        public FilteredIssuesViewModel()
        {
            Issues = new List<Issue>();
        }

        public string NoResultsClass
        {
            get { return Issues.Count() > 0 ? "hidden" : "noresults"; }
        }

        public IEnumerable<Issue> Issues { get; set; }
        public string Oid { get; set; }
    }
}
