/*
 * Active-only variant of the epic hierarchy. The new Epics and PrimaryWorkitems keep only children
 * whose EffectiveAssetState is not Closed, and this holds recursively. Code holding a
 * HierarchyEpicModel reference still sees the unfiltered base properties.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.Visualization.StrategicThemeSunburst
{
    [AssetType("Workitem")]
    public class HierarchyActiveEpicModel : HierarchyEpicModel
    {
        [Relation("Subs:Epic[EffectiveAssetState!='Closed']", typeof (HierarchyActiveEpicModel))]
        public new IList<HierarchyActiveEpicModel> Epics { get; set; }

        [Relation("Subs:PrimaryWorkitem[EffectiveAssetState!='Closed']", typeof (HierarchyPrimaryWorkitemModel))]
        public new IList<HierarchyPrimaryWorkitemModel> PrimaryWorkitems { get; set; }
    }
}
