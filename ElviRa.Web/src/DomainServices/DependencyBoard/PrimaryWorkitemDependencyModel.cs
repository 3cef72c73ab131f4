/*
 * Maps a work item on the far side of a dependency. RelevantEndDate is its timebox end moved one
 * day earlier, or null when no timebox end is loaded.
 */
using System;
using Newtonsoft.Json;
using ElviRa.Retrieval;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    [AssetType("PrimaryWorkitem")]
    public class PrimaryWorkitemDependencyModel
    {
        [Oid] [JsonProperty("oidToken")] 
        public string OidToken { get; set; }

        [JsonProperty("id")]
        public string Id => OidToken.Replace(":", "");

        [AttributeDefinition("Timebox.EndDate")]
        [JsonProperty("timeboxEndDate")]
        public DateTime? TimeboxEndDate { get; set; }

        [JsonProperty("relevantEndDate")]
        public DateTime? RelevantEndDate => TimeboxEndDate?.AddDays(-1);
    }
}
