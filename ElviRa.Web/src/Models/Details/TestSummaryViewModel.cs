/*
 * Summary view model for a Test asset, adding project, planning, ownership, estimate, rich-text
 * test content and regression-test link fields to the numbered summary. Column arguments name the
 * source column where it differs from the property, for example Owners from Owner and Done from
 * Done3. It also turns the activity stream tab on.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Test")]
    public class TestSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public AssetLinkFieldViewModel Iteration { get; set; }

        [Column]
        public SingleValueLookupViewModel Team { get; set; }

        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        [Column]
        public ListViewModel Type { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        /// <summary>
        /// Unlike the other properties here, Build carries no Column attribute.
        /// </summary>
        public TextFieldViewModel Build { get; set; }

        [Column("DetailEstimate3")]
        public TextFieldViewModel DetailEstimate { get; set; }

        [Column("Done3")]
        public TextFieldViewModel Done { get; set; }

        [Column("ToDo3")]
        public TextFieldViewModel ToDo { get; set; }

        [Column]
        public RichTextFieldViewModel Setup { get; set; }

        [Column]
        public RichTextFieldViewModel Inputs { get; set; }

        [Column]
        public RichTextFieldViewModel Steps { get; set; }

        [Column]
        public RichTextFieldViewModel ExpectedResults { get; set; }

        [Column]
        public RichTextFieldViewModel ActualResults { get; set; }

        [Column("Story")]
        public SingleValueLookupViewModel ParentBacklog { get; set; }

        /// <summary>
        /// GeneratedFrom and GeneratedFromID are both link fields, filled from RegressionTest and
        /// RegressionTestID respectively.
        /// </summary>
        [Column("RegressionTest")]
        public AssetLinkFieldViewModel GeneratedFrom { get; set; }

        [Column("RegressionTestID")]
        public AssetLinkFieldViewModel GeneratedFromID { get; set; }

        /// <summary>
        /// Overrides the base to always show the activity stream tab for tests.
        /// </summary>
        public override bool DisplayActivityStreamTab
        {
            get { return true; }
        }
    }
}
