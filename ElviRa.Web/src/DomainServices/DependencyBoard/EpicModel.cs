/*
 * Maps one Epic for the dependency board and its JSON: simple attributes, shifted end dates, URLs
 * built from the OID token, group-by entries and three lists of related epics loaded as
 * EpicDependencyModel. The URL resolver comes from the service locator at construction, so the
 * locator must be configured before any instance is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices.DependencyBoard
{
    [AssetType("Epic")]
    public class EpicModel
    {
        private readonly IUrlResolver _urlResolver;

        public EpicModel() {
            _urlResolver = ServiceLocator.Locator.Resolve<IUrlResolver>();
        }

        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }
        
        [JsonProperty("id")]
        public string Id => OidToken.Replace(":", "");

        [AssetTypeToken]
        [JsonProperty("assetType")]
        public string AssetType { get; set; }

        [AttributeDefinition()]
        [JsonProperty("name")] 
        public string Name { get; set; }
        
        [AttributeDefinition()] 
        [JsonProperty("number")] 
        public string Number { get; set; }

        [AttributeDefinition("PlannedStart")]
        [JsonProperty("epicPlannedStart")]
        public DateTime? EpicPlannedStart { get; set; }

        /// <summary>
        /// Uses the same one-day shift as EpicDependencyModel and is null when PlannedEnd is unset.
        /// </summary>
        [AttributeDefinition("PlannedEnd")]
        [JsonProperty("epicPlannedEnd")]
        public DateTime? EpicPlannedEnd => MetaEpicPlannedEnd?.AddDays(-1);

        [JsonIgnore]
        [AttributeDefinition("PlannedEnd")]
        public DateTime? MetaEpicPlannedEnd { get; set; }

        [AttributeDefinition("Scope.BeginDate")]
        [JsonProperty("scopeBeginDate")]
        public DateTime ScopeBeginDate { get; set; }

        [AttributeDefinition("Scope.EndDate")]
        [JsonProperty("scopeEndDate")]
        public DateTime? ScopeEndDate { get; set; }

        /// <summary>
        /// Prefers the epic's own shifted planned end. Only when that is null does it fall back to
        /// the scope end minus one day, and it is null when both are missing.
        /// </summary>
        [JsonProperty("relevantEndDate")]
        public DateTime? RelevantEndDate => EpicPlannedEnd ?? ScopeEndDate?.AddDays(-1);

        [AttributeDefinition("Category.Name")]
        [JsonProperty("type")]
        public string Type { get; set; }

        [AttributeDefinition("Category.ColorName")]
        [JsonProperty("colorName")]
        public string ColorName { get; set; }

        /// <summary>
        /// Recomputed on every read and serialization, passing the raw token, colons included, to
        /// the resolver.
        /// </summary>
        [JsonProperty("detailsUrl")]
        public string DetailsUrl => _urlResolver.DetailPath(OidToken);

        [JsonProperty("hoverUrl")]
        public string HoverUrl => _urlResolver.HoverPath(OidToken);

        /// <summary>
        /// Has no mapping attribute, so it is populated only by code that assigns it.
        /// </summary>
        [JsonProperty("groupBy")]
        public IEnumerable<GroupByItem> GroupBy { get; set; }

        /// <summary>
        /// The three relation filters differ only in Dependants versus Dependencies and in Scope=
        /// versus Scope!=. $Scope refers to a value supplied when the query runs, and all three
        /// share the same SuperAndUp clause.
        /// </summary>
        [Relation("Dependants[Scope=$Scope;-SuperAndUp:Epic[Scope=$Scope]]", typeof(EpicDependencyModel))]
        [JsonProperty("trackedDependants")]
        public IList<EpicDependencyModel> TrackedDependants { get; set; }

        [Relation("Dependants[Scope!=$Scope;-SuperAndUp:Epic[Scope=$Scope]]", typeof(EpicDependencyModel))]
        [JsonProperty("outOfScopeDependants")]
        public IList<EpicDependencyModel> OutOfScopeDependants { get; set; }

        [Relation("Dependencies[Scope!=$Scope;-SuperAndUp:Epic[Scope=$Scope]]", typeof(EpicDependencyModel))]
        [JsonProperty("outOfScopeDependencies")]
        public IList<EpicDependencyModel> OutOfScopeDependencies { get; set; }

        [AttributeDefinition("Super")] 
        [JsonProperty("super")]
        public string Super { get; set; }

        [AttributeDefinition("Super.@Any")] 
        [JsonProperty("isSuperExists")] 
        public bool IsSuperExists { get; set; }
    }
}
