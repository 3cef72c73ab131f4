/*
 * Holds one load-trend point for a member over a date range, with estimate and capacity figures
 * for this scope and for other scopes.
 */
using System;

namespace ElviRa.Web.MetaControllers {
    public class MemberLoadTrendEntry
    {
        /// <summary>
        /// Each figure starts as NaN to mark it unset. Unset figures stay NaN, so sums that include
        /// them are NaN (5 + NaN gives NaN) and every comparison with them is false.
        /// </summary>
        private double _estimateThisScope = double.NaN;
        private double _capacityThisScope = double.NaN;
        private double _estimateOtherScopes = double.NaN;
        private double _capacityOtherScopes = double.NaN;

        public Oid Id { get; set; }
        public Oid ScheduleId { get; set; }
        public string Label { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }

        public double EstimateThisScope { get { return _estimateThisScope; } set { _estimateThisScope = value; } }
        public double CapacityThisScope { get { return _capacityThisScope; } set { _capacityThisScope = value; } }
        public double EstimateOtherScopes { get { return _estimateOtherScopes; } set { _estimateOtherScopes = value; } }
        public double CapacityOtherScopes { get { return _capacityOtherScopes; } set { _capacityOtherScopes = value; } }

        /// <summary>
        /// Sets only EstimateThisScope; the capacity and other-scope figures remain NaN until
        /// assigned through their properties.
        /// </summary>
        public MemberLoadTrendEntry(Oid id, Oid scheduleId, string label, DateTime beginDate, DateTime endDate,
            double estimateThisScope) {
            Id = id;
            ScheduleId = scheduleId;
            Label = label;
            BeginDate = beginDate;
            EndDate = endDate;
            EstimateThisScope = estimateThisScope;
        }

        /// <summary>
        /// Chains to the shorter constructor, then adds CapacityThisScope; the other-scope figures
        /// still start unset.
        /// </summary>
        public MemberLoadTrendEntry(Oid id, Oid scheduleId, string label, DateTime beginDate, DateTime endDate,
                                    double estimateThisScope, double capacityThisScope)
            : this(id, scheduleId, label, beginDate, endDate, estimateThisScope) {
            CapacityThisScope = capacityThisScope;
        }
    }
}
