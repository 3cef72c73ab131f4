/*
 * Counts per summary item, their total and the route values for print preview.
 */
using System.Collections.Generic;
using System.Web.Routing;

namespace ElviRa.Web.Models.PrintCard
{
    public class PrintCardSummaryViewModel
    {
        public IDictionary<string, int> SummaryItems;
        public int TotalCount;
        public RouteValueDictionary PrintPreviewRouteData;
    }
}
