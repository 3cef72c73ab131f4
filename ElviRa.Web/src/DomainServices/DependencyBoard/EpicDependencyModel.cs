/*
 * Maps the end dates of an Epic on the other side of a dependency and moves stored end dates back
 * one day for display.
 */
using System;
using Newtonsoft.Json;
using ElviRa.Retrieval;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    [AssetType("Epic")]
    public class EpicDependencyModel
    {
        [Oid] [JsonProperty("oidToken")] 
        public string OidToken { get; set; }

        /// <summary>
        /// Strips every colon from the token, so OidToken must be set before Id is read.
        /// </summary>
        [JsonProperty("id")]
        public string Id => OidToken.Replace(":", "");

        /// <summary>
        /// Null when PlannedEnd is unset; otherwise one day earlier than the stored value.
        /// </summary>
        [AttributeDefinition("PlannedEnd")]
        [JsonProperty("epicPlannedEnd")]
        public DateTime? EpicPlannedEnd => MetaEpicPlannedEnd?.AddDays(-1);

        [JsonIgnore]
        [AttributeDefinition("PlannedEnd")]
        [JsonProperty("metaEpicPlannedEnd")]
        public DateTime? MetaEpicPlannedEnd { get; set; }

        [AttributeDefinition("Scope.EndDate")]
        [JsonProperty("scopeEndDate")]
        public DateTime? ScopeEndDate { get; set; }

        /// <summary>
        /// As in EpicModel, the project end date here is used with the one-day shift.
        /// </summary>
        [JsonProperty("relevantEndDate")]
        public DateTime? RelevantEndDate => EpicPlannedEnd ?? ScopeEndDate?.AddDays(-1);
    }
}
