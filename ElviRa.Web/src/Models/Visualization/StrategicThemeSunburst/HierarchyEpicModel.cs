/*
 * Maps a workitem as a node of the sunburst hierarchy. It holds its sub-epics, recursively of this
 * same type, and its sub primary workitems, plus a category name and color read through
 * Epic.Category. PrimaryWorkitemEstimate sums Estimate over every primary workitem below it whose
 * EffectiveAssetState differs from the $AssetState parameter.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.Visualization.StrategicThemeSunburst
{
    [AssetType("Workitem")]
    public class HierarchyEpicModel : BaseAssetWithWorkitemNumber
    {
        [Relation("Subs:Epic", typeof (HierarchyEpicModel))]
        public IList<HierarchyEpicModel> Epics { get; set; }

        [Relation("Subs:PrimaryWorkitem", typeof (HierarchyPrimaryWorkitemModel))]
        public IList<HierarchyPrimaryWorkitemModel> PrimaryWorkitems { get; set; }

        [AttributeDefinition(new[] { "SubsAndDown:PrimaryWorkitem[EffectiveAssetState!=$AssetState].Estimate.@Sum" })]
        public double? PrimaryWorkitemEstimate { get; set; }

        [AttributeDefinition(new[] { "Epic.Category.Name" })]
        public string CategoryName { get; set; }

        [AttributeDefinition(new[] { "Epic.Category.ColorName" })]
        public string ColorName { get; set; }
    }
}
