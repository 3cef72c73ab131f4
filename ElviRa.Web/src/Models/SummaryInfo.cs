/*
 * Summary data for one scope's panel. The constructor fixes the scope OID and the three flags. The
 * progress bars and planning level are set afterwards, and label and value pairings accumulate
 * through AddPairing.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    public class SummaryInfo
    {
        public SummaryInfo(string scopeOid, bool hasWorkitems, bool workitemsAreUnestimated, bool hasTarget)
        {
            ScopeOid = scopeOid;
            HasWorkitems = hasWorkitems;
            HasTarget = hasTarget;
            WorkitemsAreUnestimated = workitemsAreUnestimated;
            Pairings = new List<SummaryPairing>();
        }

        /// <summary>
        /// True when there are no workitems or all are unestimated. For example, HasWorkitems true
        /// with WorkitemsAreUnestimated false gives false.
        /// </summary>
        public bool HasNoDetails { get { return !HasWorkitems || WorkitemsAreUnestimated; } }
        public string ScopeOid { get; private set; }

        public bool HasWorkitems { get; private set; }
        public bool WorkitemsAreUnestimated { get; private set; }

        public IRelativeHtmlProgressBar EstimateProgressBar { get; set; }
        public IRelativeHtmlProgressBar SwagProgressBar { get; set; }

        public List<SummaryPairing> Pairings { get; private set; }

        public bool HasTarget { get; private set; }

        public Oid PlanningLevel { get; set; }

        public void AddPairing(double value, string label)
        {
            Pairings.Add(new SummaryPairing(value, label));
        }

        public IRelativeHtmlProgressBar BiggestBar
        {
            // Both bars must be assigned before reading this. On a tie, such as 8 against 8, the
            // swag bar is returned.
            get { return EstimateProgressBar.BiggestEstimate > SwagProgressBar.BiggestEstimate ? EstimateProgressBar : SwagProgressBar; }
        }

        public string PanelId
        {
            // The scope OID doubles as the panel's identifier.
            get { return ScopeOid; }
        }
    }
}
