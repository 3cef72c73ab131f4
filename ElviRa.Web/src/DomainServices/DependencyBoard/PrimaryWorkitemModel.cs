/*
 * Maps one primary work item for the dependency board: identity, name and number, the timebox end
 * moved one day earlier, URLs built from the OID token, group-by entries, five filtered lists of
 * dependency partners and the epics above it. The URL resolver comes from the service locator in
 * the constructor, so the locator must be configured before instances are created, including by
 * the retrieval code that builds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    [AssetType("PrimaryWorkitem")]
    public class PrimaryWorkitemModel
    {
        private readonly IUrlResolver _urlResolver;

        public PrimaryWorkitemModel() {
            _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();
        }

        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }

        /// <summary>
        /// Removes all colons, so OidToken must be set first.
        /// </summary>
        [JsonProperty("id")]
        public string Id => OidToken.Replace(":", "");

        [AssetTypeToken]
        [JsonProperty("assetType")]
        public string AssetType { get; set; }

        [AttributeDefinition]
        [JsonProperty("name")] 
        public string Name { get; set; }
        
        [AttributeDefinition] 
        [JsonProperty("number")] 
        public string Number { get; set; }

        [AttributeDefinition("Timebox.EndDate")]
        [JsonProperty("timeboxEndDate")]
        public DateTime? TimeboxEndDate { get; set; }

        [JsonProperty("relevantEndDate")]
        public DateTime? RelevantEndDate => TimeboxEndDate?.AddDays(-1);

        [JsonProperty("detailsUrl")]
        public string DetailsUrl => _urlResolver.DetailPath(OidToken);

        [JsonProperty("hoverUrl")]
        public string HoverUrl => _urlResolver.HoverPath(OidToken);

        [JsonProperty("groupBy")]
        public IEnumerable<GroupByItem> GroupBy { get; set; }

        /// <summary>
        /// $Scope refers to a value supplied when the query runs. This filter also requires a
        /// timebox whose state code is not 'CLSD'.
        /// </summary>
        [Relation("Dependants[Scope=$Scope;Timebox;Timebox.State.Code!='CLSD']", typeof(PrimaryWorkitemDependencyModel))]
        [JsonProperty("dependantsInActiveTimebox")]
        public IList<PrimaryWorkitemDependencyModel> DependantsInActiveTimebox { get; set; }

        /// <summary>
        /// The unplanned and out-of-scope filters differ only in Dependants versus Dependencies,
        /// the Timebox clause, and Scope= versus Scope!=.
        /// </summary>
        [Relation("Dependants[Scope=$Scope;-Timebox]", typeof(PrimaryWorkitemDependencyModel))]
        [JsonProperty("unplannedDependants")]
        public IList<PrimaryWorkitemDependencyModel> UnplannedDependants { get; set; }

        [Relation("Dependencies[Scope=$Scope;-Timebox]", typeof(PrimaryWorkitemDependencyModel))]
        [JsonProperty("unplannedDependencies")]
        public IList<PrimaryWorkitemDependencyModel> UnplannedDependencies { get; set; }

        [Relation("Dependants[Scope!=$Scope]", typeof(PrimaryWorkitemDependencyModel))]
        [JsonProperty("outOfScopeDependants")]
        public IList<PrimaryWorkitemDependencyModel> OutOfScopeDependants { get; set; }

        [Relation("Dependencies[Scope!=$Scope]", typeof(PrimaryWorkitemDependencyModel))]
        [JsonProperty("outOfScopeDependencies")]
        public IList<PrimaryWorkitemDependencyModel> OutOfScopeDependencies { get; set; }

        /// <summary>
        /// Named Super in code but sent as epics. Only ancestors whose category equals
        /// $SelectedEpicCategory are loaded.
        /// </summary>
        [Relation("SuperAndUp:Epic[Category=$SelectedEpicCategory]", typeof(EpicModel))]
        [JsonProperty("epics")]
        public IList<EpicModel> Super { get; set; }
    }
}
