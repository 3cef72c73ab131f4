/*
 * Holds the visible issues and a total count; a TotalCount of 5 with 3 issues in the list means
 * some issues are restricted.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    public class BlockingIssuesList
    {
        public ICollection<Issue> Issues { get; set; }

        public int TotalCount { get; set; }

        public bool HasRestrictedIssues
        {
            get { return TotalCount > Issues.Count; }
        }

        public bool HasUnrestrictedIssues
        {
            get { return Issues.Count > 0; }
        }
    }
}
