/*
 * Holds request board settings that are stored as JSON. Group-by and color-by are kept as relation
 * names, and the JsonIgnore getters resolve them to attribute definitions on each read.
 */
using Newtonsoft.Json;

namespace ElviRa.Web.Config
{
    /// <summary>
    /// Settings structure for RequestBoard configuration
    /// </summary>
    public class RequestBoardConfig
    {
        public string GroupByRelation { get; set; }
        public string ColorByRelation { get; set; }

        [JsonIgnore]
        public IAttributeDefinition GroupByAttribute { get { return Helper.TryAttributeDefinition(GroupByRelation); } }

        [JsonIgnore]
        public IAttributeDefinition ColorByAttribute { get { return Helper.TryAttributeDefinition(ColorByRelation); } }

        public string LeftSideColumnName { get; set; }
        public string RightSideColumnName { get; set; }
        public string TabColumnName { get; set; }
        public string PivotRelation { get; set; }
        public string PolicyDescription { get; set; }
        public bool IsCardCountEnabled { get; set; }
    }
}
