/*
 * Describes the summary fields of an epic's detail page. Each [Column] property is bound to a
 * column mapping, some with an explicit column name such as Owner for Owners, and is typed as the
 * field view model that renders it. Besides the mapped fields, it fixes page settings (action menu
 * key, activity stream tab), reads the category color through an attribute path, and builds the
 * friendly asset type name from AssetName and AssetState. ComplexityRank is exposed only through a
 * read-only wrapper.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using Newtonsoft.Json;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Epic")]
    public class EpicSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column("Epic")]
        public SingleValueLookupViewModel SuperEpic { get; set; }

        [Column]
        public EpicPathViewModel EpicPath { get; set; }

        [Column]
        public AssetLinksViewModel StrategicThemes { get; set; }
        
        [Column]
        public SingleValueLookupViewModel PlannedRelease { get; set; }
        
        [Column]
        public SingleValueLookupViewModel TargetTeam { get; set; }

        [Column]
        public TextFieldViewModel PlannedStart { get; set; }

        [Column]
        public TextFieldViewModel PlannedEnd { get; set; }

        [Column]
        public TextFieldViewModel Swag { get; set; }

        [Column]
        public TextFieldViewModel CostOfDelay { get; set; }

        [Column]
        public TextFieldViewModel RiskReduction { get; set; }

        [Column]
        public TextFieldViewModel TimeCriticality { get; set; }
                
        [Column]
        public TextFieldViewModel Wsjf { get; set; }
                
        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        [Column]
        public TextFieldViewModel DoneDate { get; set; }        

        [Column]
        public ListViewModel Priority { get; set; }
        
        [Column]
        public TextFieldViewModel ValueScale { get; set; }

        [Column]
        public TextFieldViewModel RiskScale { get; set; }
        
        [Column]
        public ColoredListViewModel Type { get; set; }

        [Column]
        public ListViewModel Source { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        /// <summary>
        /// Filled from the ComplexityRank column but excluded from JSON by JsonIgnore. Clients see
        /// it only through ComplexityRank below.
        /// </summary>
        [Column("ComplexityRank")]
        [JsonIgnore]
        public TextFieldViewModel _ComplexityRank { get; set; }

        /// <summary>
        /// Returns the mapped value with IsEditable set to false, so the serialized field is always
        /// marked non-editable. _ComplexityRank must already be filled, because the getter sets
        /// IsEditable on it without a null check.
        /// </summary>
        public TextFieldViewModel ComplexityRank
        {
            get
            {
                var complexityRank = _ComplexityRank;
                complexityRank.IsEditable = false;
                return complexityRank;
            }
        }

        /// <summary>
        /// Progress and Estimate are the only columns in this class marked IsDeferred.
        /// </summary>
        [Column("Progress", IsDeferred = true)]
        public ProgressBarFieldViewModel StoryProgress { get; set; }

        [Column("Estimate", IsDeferred = true)]
        public TextFieldViewModel TotalEstimate { get; set; }

        [Column("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        /// <summary>
        /// Fixed key selecting the action menu for epic details.
        /// </summary>
        public override string ActionMenuKey
        {
            get
            {
                return "EpicDetails";
            }
        }

        public override bool DisplayActivityStreamTab
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Overrides ColorName with an attribute path rather than a column; it reads through
        /// Epic.Category to the category's color name.
        /// </summary>
        [AttributeDefinition("Epic.Category.ColorName")]
        public override string ColorName { get; set; }

        [Column]
        public SingleValueLookupViewModel PlannedCompletionBy { get; set; }

        [Column("SplitFrom")]
        public AssetLinkFieldViewModel SplitFrom { get; set; }

        [Column("SplitFromID")]
        public AssetLinkFieldViewModel SplitFromId { get; set; }
        
        /// <summary>
        /// Recomputed on every read. Helper.ToAssetType turns AssetName into an asset type, and
        /// AssetNamingService names it together with AssetState, so the shown name can change with
        /// the epic's state.
        /// </summary>
        public override string AssetTypeFriendlyName
        {
            get
            {
                return AssetNamingService.GetDomainAssetName(Helper.ToAssetType(AssetName), AssetState);
            }
        }
    }
}
