/*
 * Reads and creates milestones through attribute-mapped models that are serialized to JSON.
 * GetMilestoneModels builds a filter token from the scope and optional category, retrieves
 * MilestoneModel instances through the mapping builder, fills in their detail and hover URLs, and
 * keys them by oid token. GetMilestoneTypes lists the milestone categories. AddInlineMilestone
 * saves a new Milestone asset and reads it back through the same mapping, so the model it returns
 * matches those from the listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices.Milestones {
    /// <summary>
    /// DetailsUrl and HoverUrl have no attribute mapping, so retrieval leaves them empty and the
    /// service fills them in.
    /// </summary>
    [AssetType("Milestone")]
    public class MilestoneModel : DTO {
        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [AttributeDefinition]
        [JsonProperty("name")]
        public string Name { get; set; }

        [AttributeDefinition]
        [JsonProperty("number")]
        public string Number { get; set; }

        [AssetTypeToken]
        [JsonProperty("assetType")]
        public string AssetType { get; set; }

        [JsonProperty("detailsUrl")]
        public string DetailsUrl { get;set; }

        [JsonProperty("hoverUrl")]
        public string HoverUrl { get; set; }

        [AttributeDefinition]
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [AttributeDefinition("Category.Name")]
        [JsonProperty("type")]
        public string Category { get; set; }

        [AttributeDefinition("Category.ColorName")]
        [JsonProperty("colorName")]
        public string ColorName { get; set; }

        /// <summary>
        /// Holds the raw Category.Order value and is kept out of JSON; CategoryRank wraps it in a
        /// new Rank on every read.
        /// </summary>
        [JsonIgnore]
        [AttributeDefinition("Category.Order")]
        public object CategoryRankOrder { get; set; }

        [JsonIgnore]
        public Rank CategoryRank { get { return new Rank(CategoryRankOrder); } }
    }

    [AssetType("MilestoneCategory")]
    public class MilsestoneCategoryModel : DTO {
        [Oid]
        [JsonProperty("oidToken")]
        public string OidToken { get; set; }
        
        /// <summary>
        /// The category's Name goes out under the JSON key "type", the same key MilestoneModel uses
        /// for its category name.
        /// </summary>
        [AttributeDefinition("Name")]
        [JsonProperty("type")]
        public string Category { get; set; }
    }

    public class MilestoneService : IMilestoneService {
        private readonly IMappingBuilder _mappingBuilder;
        private readonly IAssetSaver _assetSaver;
        private readonly IUrlResolver _urlResolver;

        public MilestoneService(IMappingBuilder mappingBuilder, IAssetSaver assetSaver, IUrlResolver urlResolver) {
            _mappingBuilder = mappingBuilder;
            _assetSaver = assetSaver;
            _urlResolver = urlResolver;
        }

        public IDictionary<string, MilestoneModel> GetMilestoneModels(IList<Oid> scopeContext, bool showParentMilestones = true, string type = null) {            
            // With showParentMilestones false and type "Release" the token becomes
            // "Milestone.Scope=$Scope;Milestone.Scope.AssetState!='Closed';Milestone.Category=$Category".
            // A null or "-" type adds no category clause, though $Category is still put in the
            // filter context.
            var scopeFilterText = (showParentMilestones ? "Milestone.Scope.ChildrenMeAndDown" : "Milestone.Scope") + "=$Scope;Milestone.Scope.AssetState!='Closed'";
            if (type != null && type != "-") {
                scopeFilterText = scopeFilterText + ";Milestone.Category=$Category";
            }
            IList<MilestoneModel> milestones = _mappingBuilder.For<MilestoneModel>()
                .Filter2Token(scopeFilterText)
                .WithFilterContext("$Scope", scopeContext)
                .WithFilterContext("$Category", type)
                .WhereNotDead()
                .Retrieve();
            // ToDictionary throws ArgumentException if two models share an OidToken.
            return (from milestoneModel in milestones
                select WithUrls(milestoneModel)).ToDictionary(milestoneModel => milestoneModel.OidToken);
        }

        /// <summary>
        /// Sets the URLs on the given instance and returns that same instance.
        /// </summary>
        private MilestoneModel WithUrls(MilestoneModel milestoneModel) {
            milestoneModel.DetailsUrl = _urlResolver.DetailPath(milestoneModel.OidToken);
            milestoneModel.HoverUrl = _urlResolver.HoverPath(milestoneModel.OidToken);
            return milestoneModel;
        }

        public IList<MilsestoneCategoryModel> GetMilestoneTypes() {
            return _mappingBuilder.For<MilsestoneCategoryModel>().Retrieve();
        }

        public MilestoneModel AddInlineMilestone(string name, DateTime onDate, string scope, string type = null) {

            var milestone = Helper.ToAssetType("Milestone");
            var standardAsset = new StandardAsset(milestone);
            standardAsset.SetAttributeValue(Helper.ToAttributeDefinition("Milestone.Date"), onDate);
            standardAsset.SetAttributeValue(Helper.ToAttributeDefinition("Milestone.Name"), name);
            standardAsset.SetAttributeValue(Helper.ToAttributeDefinition("Milestone.Scope"), scope);

            // Category is written for any non-null type, "-" included; a null type leaves it
            // unset.
            if (type != null) {
                standardAsset.SetAttributeValue(Helper.ToAttributeDefinition("Milestone.Category"), type);
            }

            var elviRaOid = _assetSaver.Save(standardAsset);
            // The momentless token reads the saved milestone back through the mapping, so category
            // name, color and order come from the stored asset rather than from the arguments.
            var createdAsset = _mappingBuilder.For<MilestoneModel>().Retrieve(elviRaOid.Momentless.Token);

            createdAsset.DetailsUrl = _urlResolver.DetailPath(createdAsset.OidToken);
            createdAsset.HoverUrl = _urlResolver.HoverPath(createdAsset.OidToken);

            return createdAsset;
        }
    }
}
