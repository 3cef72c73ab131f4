/*
 * Declares the summary fields for a RegressionTest asset, including four rich-text fields for
 * setup, inputs, steps and expected results. Several properties are renamed from their columns:
 * Owners reads Owner and Status reads RegressionTestStatus.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("RegressionTest")]
    public class RegressionTestSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public SingleValueLookupViewModel Team { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column("RegressionTestStatus")]
        public ListViewModel Status { get; set; }

        [Column]
        public ListViewModel Type { get; set; }

        /// <summary>
        /// GeneratedFrom is the one field in this class typed as a read-only asset link.
        /// </summary>
        [Column]
        public AssetLinkReadOnlyFieldViewModel GeneratedFrom { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public RichTextFieldViewModel Setup { get; set; }

        [Column]
        public RichTextFieldViewModel Inputs { get; set; }

        [Column]
        public RichTextFieldViewModel Steps { get; set; }

        [Column]
        public RichTextFieldViewModel ExpectedResults { get; set; }

        /// <summary>
        /// Always true, enabling the activity stream tab for regression tests.
        /// </summary>
        public override bool DisplayActivityStreamTab
        {
            get
            {
                return true;
            }
        }
    }
}
