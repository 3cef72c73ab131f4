/*
 * Maps a Timebox for the board's JSON. It exposes the end date one day earlier than stored and a
 * hover URL built from the OID token.
 */
using System;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    [AssetType("Timebox")]
    public class TimeboxModel
    {
        private readonly IUrlResolver _urlResolver;

        public TimeboxModel() {
            _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();
        }

        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [AttributeDefinition()] 
        [JsonProperty("name")] 
        public string Name { get; set; }

        [AttributeDefinition()] 
        [JsonProperty("beginDate")] 
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// Has a public setter and a private getter, so outside code can only write it; EndDate is
        /// its only reader.
        /// </summary>
        [JsonIgnore]
        [AttributeDefinition("EndDate")]
        public DateTime MetaEndDate { private get; set; }

        /// <summary>
        /// Computed on each read. If MetaEndDate was never set it holds DateTime.MinValue, and
        /// AddDays(-1) throws.
        /// </summary>
        [AttributeDefinition()]
        [JsonProperty("endDate")]
        public DateTime EndDate => MetaEndDate.AddDays(-1);

        [AttributeDefinition()]
        [JsonIgnore]
        public DateTime CreateDate { get; set; }

        [AttributeDefinition()]
        [JsonProperty("targetEstimate")]
        public double? TargetEstimate { get; set; }
        
        /// <summary>
        /// Has no mapping attribute, so it stays 0 unless assigned.
        /// </summary>
        [JsonProperty("plannedEstimate")]
        public double PlannedEstimate { get; set; }

        [JsonProperty("hoverUrl")] 
        public string HoverUrl => _urlResolver.HoverPath(OidToken);
    }
}
