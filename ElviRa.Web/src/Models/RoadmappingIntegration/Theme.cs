/*
 * A trackable theme summing primary workitem estimates beneath it, restricted to $Scope and its
 * descendants, split into open and closed.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.RoadmappingIntegration
{
    public class Theme : TrackableAsset
    {    [AttributeDefinition("Theme.ChildrenMeAndDown:PrimaryWorkitem[EffectiveAssetState!='Closed';Scope.ParentMeAndUp=$Scope].Estimate.@Sum")]
        public override double? Remaining { get; set; }

        [AttributeDefinition("Theme.ChildrenMeAndDown:PrimaryWorkitem[EffectiveAssetState='Closed';Scope.ParentMeAndUp=$Scope].Estimate.@Sum")]
        public override double? Completed { get; set; }
    } 

}
