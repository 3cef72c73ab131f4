/*
 * Flattens a story status asset the way StatusViewModel does, and adds its rollup state as a
 * category name and an optional threshold and WIP limit looked up by the status token.
 */
using ElviRa.Contract;

namespace ElviRa.Web.Models.Team
{
	using System.Collections.Generic;

	public class StoryStatusViewModel
    {
        public StoryStatusViewModel(Asset statusAsset, IDictionary<string, int> thresholds, IDictionary<string, int> wiplimits)
        {
            id = statusAsset.Oid.Momentless.Token;
            assetType = statusAsset.GetAttributeValue("AssetType").ToString();
            name = statusAsset.GetAttributeValue("Name").ToString();
            // RollupState is cast to AssetState, so the stored value must be that enum or the cast
            // throws.
            category = ((AssetState)statusAsset.GetAttributeValue("RollupState")).ToString();            
            description = statusAsset.GetAttributeValue("Description").ToString();
            // A token missing from either dictionary gives null rather than 0.
            threshold = thresholds.ContainsKey(id) ? thresholds[id] : null;
            wiplimit = wiplimits.ContainsKey(id) ? wiplimits[id] : null;
        }

        public string id {get; set;}
        public string name {get; set;}
        public string category { get; set; }
        public string description {get; set;}
        public int? threshold {get; set;}
        public int? wiplimit { get; set; }
        public string assetType {get; set;} 
    }
}
