/*
 * Declares the summary fields for a Team asset. Get-only pass-through properties split each of the
 * two velocity columns into a value text field and a period duration. The activity stream tab is
 * switched on.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Team")]
    public class TeamSummaryViewModel : BaseAssetSummaryViewModel
    {
        [Column]
        public VelocityViewModel TargetVelocity { get; set; }

        /// <summary>
        /// Reads through TargetVelocity, so that property must be set before either
        /// TargetVelocityValue or TargetVelocityPeriod is read.
        /// </summary>
        public TextFieldViewModel TargetVelocityValue
        {
            get
            {
                return TargetVelocity.ValueField;
            }
        }

        public DurationViewModel TargetVelocityPeriod
        {
            get
            {
                return TargetVelocity.PeriodField;
            }
        }

        [Column]
        public VelocityViewModel TeamTargetSwag { get; set; }

        /// <summary>
        /// Pairs with TeamTargetSwag in the same way; the column is named TeamTargetSwag, but these
        /// wrappers drop the Team prefix.
        /// </summary>
        public TextFieldViewModel TargetSwagValue
        {
            get
            {
                return TeamTargetSwag.ValueField;
            }
        }

        public DurationViewModel TargetSwagPeriod
        {
            get
            {
                return TeamTargetSwag.PeriodField;
            }
        }


        [Column]
        public TextFieldViewModel HistoricalVelocity { get; set; }

        [Column]
        public TextFieldViewModel HistoricalSwag { get; set; }

        public override bool DisplayActivityStreamTab
        {
            get
            {
                return true;
            }
        }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }
    }
}
