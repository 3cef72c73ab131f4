/*
 * A trackable goal whose amounts are estimate sums over primary workitems under its workitems.
 * These are limited to workitems whose scope is $Scope or sits beneath it, split into open and
 * closed.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.RoadmappingIntegration
{
    public class Goal : TrackableAsset
    {
        [AttributeDefinition("Goal.Workitems.ChildrenMeAndDown:PrimaryWorkitem[EffectiveAssetState!='Closed';Scope.ParentMeAndUp=$Scope].Estimate.@Sum")]
        public override double? Remaining { get; set; }

        //return sum of all closed primary workitems.
        [AttributeDefinition("Goal.Workitems.ChildrenMeAndDown:PrimaryWorkitem[EffectiveAssetState='Closed';Scope.ParentMeAndUp=$Scope].Estimate.@Sum")]
        public override double? Completed { get; set; }
    }
}
