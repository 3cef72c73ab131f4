/*
 * Extends the work item board model with an estimate, its formatted text, scope scheme and team
 * attributes, and four display strings. It gets its own URL resolver from the service locator,
 * separate from the base class, so the locator must be ready when instances are created.
 */
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    [AssetType("PrimaryWorkitem")]
    public class IterationBoardPrimaryWorkitemModel : PrimaryWorkitemModel
    {
        private readonly IUrlResolver _urlResolver;

        public IterationBoardPrimaryWorkitemModel() {
            _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();
        }

        [AttributeDefinition()] 
        [JsonProperty("estimate")] 
        public double? Estimate { get; set; }

        /// <summary>
        /// A new AssetFormatter is built on each read, and the nullable estimate is passed to it as
        /// is.
        /// </summary>
        [JsonProperty("formattedEstimate")] 
        public string FormattedEstimate => new AssetFormatter().FormatNumeric(Estimate);

        [AttributeDefinition("Scope.Scheme")] 
        public string Scheme { get; set; }

        [AttributeDefinition("Team")] 
        public string Team { get; set; }

        [AttributeDefinition("Team.HasProcess")] 
        public bool TeamHasProcess { get; set; }

        [JsonProperty("headerContent")]
        public string HeaderContent { get; set; }
        [JsonProperty("leftBottomContent")]
        public string LeftBottomContent { get; set; }
        [JsonProperty("rightBottomContent")]
        public string RightBottomContent { get; set; }
        [JsonProperty("bottomTabContent")]
        public string BottomTabContent { get; set; }
    }
}
