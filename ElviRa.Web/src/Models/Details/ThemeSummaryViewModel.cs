/*
 * Summary view model for a Theme asset, adding parent theme, project, customer, owners, several
 * list fields, reference, build and estimate to the numbered summary. Column arguments rename the
 * source where needed, as Owners from Owner and Estimate from ThemeEstimate, and the activity
 * stream tab is always shown.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Theme")]
    public class ThemeSummaryViewModel : NumberedSummaryViewModel
    {
        [Column]
        public AssetLinkFieldViewModel ParentTheme { get; set; }

        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public SingleValueLookupViewModel Customer { get; set; }

        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column]
        public ListViewModel Source { get; set; }

        [Column]
        public ListViewModel Type { get; set; }

        [Column]
        public ListViewModel ThemeArea { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public ListViewModel Priority { get; set; }

        [Column]
        public ListViewModel Risk { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public TextFieldViewModel Build { get; set; }

        [Column("ThemeEstimate")]
        public TextFieldViewModel Estimate { get; set; }

        public override bool DisplayActivityStreamTab
        {
            get { return true; }
        }
    }
}
