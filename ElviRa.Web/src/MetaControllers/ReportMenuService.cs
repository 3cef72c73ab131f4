/*
 * Keeps a most-recent-last list of visited report pages in the user settings. History maps the
 * stored visit IDs back to pages and skips any ID that no longer has a page. Visit records only
 * pages whose parent menu is a RecentReportMenu. It stamps the visit time, moves the visit to the
 * end of the list and trims the oldest entries beyond the system limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
	public class ReportMenuService
	{
	    private readonly Entities _entities;

		public ReportMenuService(Entities entities)
		{
            _entities = entities;
		}

		private Vector<PageVisit> ReportPageVisits => _entities.UserSettings.ReportPageVisits;

		public IEnumerable<Page> History
		{
            get
            {
                return (
                    from page in ReportPageVisits.Select(visit => visit.ID).Select(_entities.Page)
                    where page != null
                    select page);
            }
		}

	    public void Visit(Page page)
		{
			if(!(page.ParentMenu is RecentReportMenu))
				return;

            var visit = _entities.PageVisit(page.ID);
            // The timestamp is updated even when the order does not change.
            visit.LastTimeUtc = DateTime.UtcNow;

            var visits = ReportPageVisits;
	        // The page is already the most recent, so the list needs no change.
	        if (visits.Count > 0 && visits[visits.Count - 1] == visit)
	            return;
	        // Removes the earlier entry so each page appears once.
	        for (var i = 0; i < visits.Count; i++)
	            if (visits[i] == visit)
	            {
	                visits.RemoveAt(i);
	                break;
	            }
	        visits.Add(visit);
	        var maxPageVisitCount = _entities.SystemSettings.MaxReportPageVisitCount;
	        // A limit of zero or less means no limit. Example with limit 3: [A, B, C] visiting D
	        // gives [A, B, C, D], then A is removed, leaving [B, C, D].
	        if (visits.Count <= maxPageVisitCount || maxPageVisitCount <= 0)
	            return;
	        var removeIndex = 0;
	        // Only one entry is dropped per visit, so a list already over a newly lowered limit
	        // shrinks by one per call.
	        visits.RemoveAt(removeIndex);
	    }
	}
}
