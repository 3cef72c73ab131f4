/*
 * Holds timebox data for a team room: name, dates, state flags, and estimate sums over primary
 * workitems filtered by the $Team, $Scope and $ScopeWithClosed parameters. Velocity is also split
 * by scope into in-context and out-of-context parts. A selection flag can be set through Select
 * and is not cleared by any member here.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.TeamRoom
{
    [AssetType("Timebox")]
    public class Iteration : DTO
    {
        private bool _isSelected;

        /// <summary>
        /// Sums the Estimate of primary workitems for $Team that are effectively closed and not
        /// dead, in any scope.
        /// </summary>
        [AttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;AssetState!='Dead';EffectiveAssetState='Closed'].Estimate.@Sum")]
        public double? Velocity { get; set; }

        /// <summary>
        /// This is the same sum restricted to Scope=$ScopeWithClosed, and the next property uses
        /// Scope!= for the other side.
        /// </summary>
        [AttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$ScopeWithClosed;AssetState!='Dead';EffectiveAssetState='Closed'].Estimate.@Sum")]
        public double? VelocityInContext { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope!=$ScopeWithClosed;AssetState!='Dead';EffectiveAssetState='Closed'].Estimate.@Sum")]
        public double? VelocityOutOfContext { get; set; }

        /// <summary>
        /// Sums estimates of every non-dead workitem for $Team in $Scope, closed or not, and
        /// PlannedCount below counts the same set.
        /// </summary>
        [AttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$Scope;AssetState!='Dead'].Estimate.@Sum")]
        public double? Planned { get; set; }

        [AttributeDefinition("Workitems:PrimaryWorkitem[Team=$Team;Scope=$Scope;AssetState!='Dead'].@Count")]
        public double? PlannedCount { get; set; }

        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition]
        public bool IsClosed { get; set; }

        [AttributeDefinition]
        public bool IsDead { get; set; }

        [AttributeDefinition]
        public DateTime BeginDate { get; set; }

        [AttributeDefinition]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// True only when both IsClosed and IsDead are false.
        /// </summary>
        public bool IsOpen
        {
            get { return !IsClosed && !IsDead; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
        }

        /// <summary>
        /// This change is one-way, and nothing in this class resets _isSelected.
        /// </summary>
        public void Select()
        {
            _isSelected = true;
        }
    }
}
