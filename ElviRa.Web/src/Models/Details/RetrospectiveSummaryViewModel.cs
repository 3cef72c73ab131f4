/*
 * Declares the summary fields for a Retrospective asset, with rich-text Summary and Agenda fields
 * and a Facilitator lookup read from the FacilitatedBy column.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Retrospective")]
    public class RetrospectiveSummaryViewModel : BaseAssetSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public AssetLinkFieldViewModel Iteration { get; set; }

        [Column]
        public SingleValueLookupViewModel Team { get; set; }

        [Column]
        public TextFieldViewModel Date { get; set; }

        /// <summary>
        /// Overrides the inherited Description as a plain auto-property with no Column attribute,
        /// unlike every other property in this class.
        /// </summary>
        public override RichTextFieldViewModel Description { get; set; }

        [Column]
        public RichTextFieldViewModel Summary { get; set; }

        [Column("FacilitatedBy")]
        public SingleValueLookupViewModel Facilitator { get; set; }

        [Column]
        public RichTextFieldViewModel Agenda { get; set; }
    }
}
