/*
 * Base DTO for roadmapping assets with name, inactive flag and state mapped. PermaLink, IconLink
 * and ProgressBarLinks carry no mapping, so callers fill them. Remaining and Completed are virtual
 * and unmapped here. Subclasses attach the queries that fill them.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.RoadmappingIntegration
{
    [AssetType("BaseAsset")]
    public class TrackableAsset : DTO
    {
        public bool IsSVG
        {
            get
            {
                // True only when the asset type is exactly "Epic".
                return AssetType == "Epic";
            }
        }

        public string ID
        {
            get { return OidToken; }
        }

        public string PermaLink { get; set; }

        public string IconLink { get; set; }

        public IDictionary<string, string> ProgressBarLinks { get; set; }

        public virtual double? Remaining { get; set; }
        
        public virtual double? Completed { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("IsInactive")]
        public bool IsInactive { get; set; }

        [AttributeDefinition("AssetState")]
        public byte AssetState { get; set; }
    }
}
