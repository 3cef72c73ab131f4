/*
 * Describes the detail summary for a Defect asset. Each property tagged with Column is bound to a
 * column, and where the attribute has an argument, that argument names the column instead of the
 * property. Two columns are loaded into hidden backing properties and republished through getters
 * that mark them read-only. The remaining members override base display settings: the action menu
 * key, the friendly type name and the activity stream tab.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using ElviRa.Web.Models.UI;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Defect")]
    public class DefectSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }
        [Column]
        public AssetLinkFieldViewModel Iteration { get; set; }
        [Column("ToDo3")] 
        public TextFieldViewModel ToDo { get; set; }
        [Column] 
        public SingleValueLookupViewModel Team { get; set; }
        [Column("ThemeColumn")]
        public ThemeFieldViewModel Theme { get; set; }
        [Column]
        public TextFieldViewModel Estimate { get; set; }

        [Column("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        /// <summary>
        /// The single Owner column feeds the plural Owners property, which holds an
        /// AssetLinksViewModel rather than one link.
        /// </summary>
        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column]
        public ListViewModel Status { get; set; }
        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }
        /// <summary>
        /// JsonIgnore keeps this raw column out of Newtonsoft serialization, so JSON output shows
        /// the value only through the read-only DeliveryCategory getter below.
        /// </summary>
        [Column("DeliveryCategory")][JsonIgnore]
        public TextFieldViewModel _DeliveryCategory{ get; set;}
        public TextFieldViewModel DeliveryCategory
        {
            get
            {
                TextFieldViewModel field = _DeliveryCategory;
                // The flag is set on each read, and _DeliveryCategory must already be filled
                // before this property is read.
                field.IsEditable = false;
                return field;
            }
        }
        [Column]
        public ListViewModel ClassOfService { get; set; }
        [Column]
        public TextFieldViewModel DoneDate { get; set; }
        [Column]
        public ListViewModel Priority { get; set; }
        [Column]
        public ListViewModel Type { get; set; }
        [Column]
        public ListViewModel Source { get; set; }
        [Column] 
        public TextFieldViewModel Reference { get; set; }
        [Column] 
        public AssetLinkFieldViewModel SplitFrom { get; set; }

        [Column("SplitFromID")] 
        public AssetLinkFieldViewModel SplitFromId { get; set; }
        [Column]
        public TextFieldViewModel Environment { get; set; }
        [Column] 
        public TextFieldViewModel FoundInBuild { get; set; }
        /// <summary>
        /// Property and column names differ here and on ResolvedInBuild, which reads FixedInBuild;
        /// keep the Column argument when renaming either property.
        /// </summary>
        [Column("VersionAffected")]
        public TextFieldViewModel FoundInVersion { get; set; }
        [Column]
        public TextFieldViewModel FoundBy { get; set; }
        [Column("FixedInBuild")]
        public TextFieldViewModel ResolvedInBuild { get; set; }
        [Column]
        public SingleValueLookupViewModel VerifiedBy { get; set; }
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
        /// <summary>
        /// The names cross over: the ResolutionReason column fills the Resolution list, and the
        /// Resolution column fills ResolutionDetails as rich text. Swapping the arguments would
        /// bind the wrong data to each.
        /// </summary>
        [Column("ResolutionReason")] 
        public ListViewModel Resolution { get; set; }
        [Column("Resolution")]
        public RichTextFieldViewModel ResolutionDetails { get; set; }
        [Column("TaskSummary")]
        public ProgressBarFieldViewModel TaskSummaryBar { get; set; }
        [Column("TestSummary")]
        public ProgressBarFieldViewModel TestSummaryBar { get; set; }
        [Column]
        public SingleValueLookupViewModel Epic { get; set;}
        [Column("ComplexityRank")][JsonIgnore]
        public TextFieldViewModel _ComplexityRank{ get; set;}
        /// <summary>
        /// Same read-only wrapping as DeliveryCategory, applied to the ComplexityRank column;
        /// _ComplexityRank must be set before this is read.
        /// </summary>
        public TextFieldViewModel ComplexityRank
        {
            get
            {
                TextFieldViewModel field = _ComplexityRank;
                field.IsEditable = false;
                return field;
            }
        }
        [Column] public SingleValueLookupViewModel Release { get; set; }

        /// <summary>
        /// True whenever IsTemplate, which comes from the base model, is false.
        /// </summary>
        public bool IsDefect
        {
            get { return !IsTemplate; }
        }

        public override string ActionMenuKey
        {
            get { return "DetailDefect"; }
        }

        public override string AssetTypeFriendlyName
        {
            // Turns the AssetName string into an asset type with Helper.ToAssetType and passes it,
            // with the current AssetState, to AssetNamingService, which returns the display name.
            get { return AssetNamingService.GetDomainAssetName(Helper.ToAssetType(AssetName), this.AssetState); }
        }

        public override bool DisplayActivityStreamTab
        {
            get { return true; }
        }
    }
}
