using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Story")]
    public class StorySummaryViewModel : NumberedSummaryViewModel
    {
        [Column]
        public SingleValueLookupViewModel Team { get; set; }

        [Column("ThemeColumn")]
        public ThemeFieldViewModel Theme { get; set; }

        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public AssetLinkFieldViewModel Iteration { get; set; }

        [Column("ToDo3")]
        public TextFieldViewModel ToDo { get; set; }

        [Column]
        public TextFieldViewModel Estimate { get; set; }

        [Column("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        [Column]
        public SingleValueLookupViewModel Customer { get; set; }

        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        /// <summary>
        /// The underscore property is the one bound to DeliveryCategory; JsonIgnore keeps it out of
        /// Newtonsoft.Json output, so only the read-only wrapper below is serialized.
        /// </summary>
        [Column("DeliveryCategory")]
        [JsonIgnore]
        public TextFieldViewModel _DeliveryCategory { get; set; }

        /// <summary>
        /// Sets IsEditable to false on every read before returning. Because it dereferences
        /// _DeliveryCategory, that property must be populated before this one is read.
        /// </summary>
        public TextFieldViewModel DeliveryCategory
        {
            get
            {
                TextFieldViewModel model = _DeliveryCategory;
                model.IsEditable = false;

                return model;
            }
        }

        [Column]
        public ListViewModel ClassOfService { get; set; }

        [Column]
        public TextFieldViewModel DoneDate { get; set; }

        [Column]
        public ListViewModel Priority { get; set; }

        [Column]
        public ListViewModel Risk { get; set; }

        [Column]
        public ListViewModel Type { get; set; }

        [Column]
        public ListViewModel Source { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public TextFieldViewModel RequestedBy { get; set; }

        [Column]
        public TextFieldViewModel Build { get; set; }

        [Column]
        public SingleValueLookupViewModel Release { get; set; }

        [Column]
        public SingleValueLookupViewModel Epic { get; set; }

        [Column("SplitFrom")]
        public AssetLinkFieldViewModel SplitFromStory { get; set; }

        [Column("SplitFromID")]
        public AssetLinkFieldViewModel SplitFromId { get; set; }

        [Column("IdentifiedIn")]
        public AssetLinkFieldViewModel Retrospective { get; set; }

        [Column]
        public TextFieldViewModel PlannedEstimate { get; set; }

        [Column("DetailEstimate3")]
        public TextFieldViewModel DetailEstimate { get; set; }

        [Column("Done3")]
        public TextFieldViewModel Done { get; set; }

        [Column("DetailEstimateTotal")]
        public TextFieldViewModel TotalDetailEstimate { get; set; }

        [Column("DoneTotal")]
        public TextFieldViewModel TotalDone { get; set; }

        [Column("ToDoTotal")]
        public TextFieldViewModel TotalToDo { get; set; }

        [Column("TaskSummary")]
        public ProgressBarFieldViewModel TaskSummaryBar { get; set; }

        [Column("TestSummary")]
        public ProgressBarFieldViewModel TestSummaryBar { get; set; }

        [Column]
        public RichTextFieldViewModel Benefits { get; set; }

        /// <summary>
        /// Same pair pattern as DeliveryCategory: this hidden property holds the ComplexityRank
        /// column, and the wrapper below returns it locked against editing.
        /// </summary>
        [Column("ComplexityRank")]
        [JsonIgnore]
        public TextFieldViewModel _ComplexityRank { get; set; }

        public TextFieldViewModel ComplexityRank
        {
            get
            {
                TextFieldViewModel model = _ComplexityRank;
                model.IsEditable = false;

                return model;
            }
        }

        /// <summary>
        /// True exactly when the inherited IsTemplate is false.
        /// </summary>
        public bool IsStory
        {
            get
            {
                return !IsTemplate;
            }
        }

        /// <summary>
        /// The fixed key DetailStory is shared by every instance of this class.
        /// </summary>
        public override string ActionMenuKey
        {
            get
            {
                return "DetailStory";
            }
        }

        /// <summary>
        /// Same computation as the Request summary: the asset name is mapped to an asset type and
        /// paired with AssetState.
        /// </summary>
        public override string AssetTypeFriendlyName
        {
            get
            {
                return AssetNamingService.GetDomainAssetName(Helper.ToAssetType(AssetName), AssetState);
            }
        }

        public override bool DisplayActivityStreamTab
        {
            get
            {
                return true;
            }
        }
    }
}
