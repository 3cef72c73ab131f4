/*
 * Declares the summary fields for a Request asset and overrides two inherited members. The
 * friendly type name is computed from the asset name and its state, and the activity stream tab is
 * turned on.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Request")]
    public class RequestSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public ListViewModel Priority { get; set; }

        [Column]
        public ListViewModel Type { get; set; }

        [Column]
        public ListViewModel Source { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public TextFieldViewModel RequestedBy { get; set; }

        /// <summary>
        /// The names cross over here: the Resolution property reads the ResolutionReason column as
        /// a list, while ResolutionDetails reads the Resolution column as rich text.
        /// </summary>
        [Column("ResolutionReason")]
        public ListViewModel Resolution { get; set; }

        [Column("Resolution")]
        public RichTextFieldViewModel ResolutionDetails { get; set; }

        [Column]
        public SingleValueLookupViewModel Owner { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        [Column]
        public SingleValueLookupViewModel SpurredBy { get; set; }

        /// <summary>
        /// Both progress bars read count columns, EpicProgressCount and
        /// PrimaryWorkitemProgressCount.
        /// </summary>
        [Column("EpicProgressCount")]
        public ProgressBarFieldViewModel EpicProgress { get; set; }

        [Column("PrimaryWorkitemProgressCount")]
        public ProgressBarFieldViewModel PrimaryWorkitemProgress { get; set; }

        /// <summary>
        /// Converts AssetName with Helper.ToAssetType and passes the result along with AssetState
        /// to AssetNamingService, so the returned name depends on both the asset name and its
        /// state.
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
