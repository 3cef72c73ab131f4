/*
 * Maps page URL fragments, either a path or a ?v= view query, to the local help file for that
 * page. Entries are copied into the instance with Add, so a repeated key throws ArgumentException
 * at construction. Lookups use case-sensitive string comparison.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Util.HelpLinkRepositories
{
    public class LocalPageHelpContentData : Dictionary<string, string>
    {
        public LocalPageHelpContentData()
        {
            var pageHelpMappings = new Dictionary<string, string>
                {
                    { "/Sprint-Iteration-Tracking/PlanningRoom", "PlanningRoom.html" },
                    { "/Sprint-Iteration-Tracking/TeamRoom", "TeamRoom.html" },
                    { "?v=portfolioplanning", "Portfolio_Planning.html" },
                    { "?v=productplanning", "Product-Planning.html" },
                    { "?v=releaseplanning", "Release-Planning.html" },
                    { "?v=iterationplanning", "Sprint-Iteration-Planning.html" },
                    { "?v=iterationtracking", "Sprint-Iteration-Tracking.html" },
                    { "?v=iterationreview", "Sprint-Iteration-Review.html" },
                    { "?v=administration", "Administration.html" },
                    { "?v=reports", "Reports.html" }
                };

            foreach (var keyValuePair in pageHelpMappings)
            {
                Add(keyValuePair.Key, keyValuePair.Value);
            }
        }
    }
}
