/*
 * Holds one timeline row that is serialized for the view. Property names such as start, end, scope
 * and assetType are emitted with their exact casing. ColorByRelationOrder is left out of both
 * Newtonsoft and JavaScriptSerializer output, so it is only available on the server side.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.DomainServices.Timeline
{
    public class TimelineItem
    {
        public string OidToken { get; set; }
        public string SuperOidToken { get; set; }
        public string Name { get; set; }
        public System.DateTime start { get; set; }
        /// <summary>
        /// Nullable, though the project timeline always fills it from the effective end date.
        /// </summary>
        public System.DateTime? end { get; set; }
        public bool HasBoundedDescendants { get; set; }
        public string ColorByRelationName { get; set; }
        [JsonIgnore]
        [ScriptIgnore]
        public Rank ColorByRelationOrder { get; set; }
        public string ColorName { get; set; }
        /// <summary>
        /// The project timeline stores a string here: the ISO begin date followed by the oid token.
        /// </summary>
        public object RankOrder { get; set; }
        /// <summary>
        /// Percent text from the progress bar built from done and open estimates.
        /// </summary>
        public string Progress { get; set; }
        public string ProgressCaption { get; set; }
        public string AssetLink { get; set; }
        
        public double? OpenEstimate { get; set; }
        public double? TotalDone { get; set; }
        
        /// <summary>
        /// Extra per-type values; the project timeline puts TargetSwag here.
        /// </summary>
        public Dictionary<string, object> Custom { get; set; }
        public bool StartDateVisible { get; set; }
        public bool EndDateVisible { get; set; }
        public bool IsClosed { get; set; }
        public string Number { get; set; }
        public string scope { get; set; }
        public string assetType { get; set; }
        public string ScopeOidToken { get; set; }
        public IEnumerable<GroupByItem> GroupBy { get; set; }
        public bool IsReadOnly { get; set; }
        public string DetailsUrl { get; set; }
        public string HoverUrl { get; set; }
        public double? Swag { get; set; }

        public double? CountDone { get; set; }
        public double? CountToDo { get; set; }
    }
}
