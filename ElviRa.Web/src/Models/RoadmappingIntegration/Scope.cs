/*
 * A trackable scope whose amounts sum the estimates of primary workitems in it and its non-Dead
 * child scopes, split into not-closed and closed. Its begin and end dates are also mapped, both
 * nullable.
 */
using System;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.RoadmappingIntegration
{
    public class Scope : TrackableAsset
    {
        //return sum of all non-closed primary workitems.
        [AttributeDefinition("Scope.ChildrenMeAndDown[AssetState!='Dead'].Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed'].Estimate.@Sum")]
        public override double? Remaining { get; set; }

        //return sum of all closed primary workitems.
        [AttributeDefinition("Scope.ChildrenMeAndDown[AssetState!='Dead'].Workitems:PrimaryWorkitem[EffectiveAssetState='Closed'].Estimate.@Sum")]
        public override double? Completed { get; set; }

        [AttributeDefinition("Scope.BeginDate")]
        public DateTime? ScopeBeginDate { get; set; }

        [AttributeDefinition("Scope.EndDate")]
        public DateTime? ScopeEndDate { get; set; }
    }
}
