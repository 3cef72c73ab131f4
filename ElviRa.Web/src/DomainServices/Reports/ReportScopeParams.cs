/*
 * Carries the scope date range values that report pages use, filled in by
 * ReportService.GetScopeParams. The primary scope and the scope context each get an ISO begin
 * date, an end date and a duration in weeks. IsPrimaryScopeSet records whether a primary scope was
 * found, so the caller knows to apply defaults. The scopeHasChildren flag is kept as the string
 * "False" or "True", as bool.ToString produces.
 */
using System;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.DomainServices.Reports
{
    public class ReportScopeParams
    {
        public string primaryScopeBeginDate { get; private set; }
        
        public string primaryScopeEndDate { get; private set; }
        
        public string primaryScopeDuration { get; private set; }
        
        public bool IsPrimaryScopeSet { get; private set; }

        public string scopeContextBeginDate { get; private set; }
        
        public string scopeContextEndDate { get; private set; }
        
        public string scopeContextDuration { get; private set; }

        public string scopeHasChildren { get; private set; } = false.ToString();

        internal void SetPrimaryScope(DateTime begin, DateTime end)
        {
            this.primaryScopeBeginDate = begin.ToIsoDateString();
            this.primaryScopeEndDate = end.ToIsoDateString();
            // Weeks are counted as fractional days divided by 7. An end before the begin gives 0
            // rather than a negative number; for example, 14 days gives 2 and −3 days gives 0.
            var duration = Math.Max((end - begin).TotalDays / 7, 0); // convert to weeks (floored at 0)
            this.primaryScopeDuration = duration.Serialize();
            this.IsPrimaryScopeSet = true;
        }

        internal void SetScopeContext(DateTime begin, DateTime? end)
        {
            this.scopeContextBeginDate = begin.ToIsoDateString();
            // With a null end, the end date and duration keep their previous values, which are
            // null on a new instance. Only the begin date is recorded.
            if (end != null) {
                this.scopeContextEndDate = end.Value.ToIsoDateString();
                var duration = Math.Max((end.Value - begin).TotalDays / 7, 0); // convert to weeks (floored at 0)
                this.scopeContextDuration = duration.Serialize();
            }
        }

        /// <summary>
        /// The flag can only be switched on; no member resets it to false.
        /// </summary>
        internal void HasChildren()
        {
            this.scopeHasChildren = true.ToString();
        }
    }
}
