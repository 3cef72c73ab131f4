/*
 * Base for summaries with an ID column. The ID text serves as the subheading and opens the page
 * title, so ID must be loaded first; the raw Number attribute is loaded alongside it.
 */
using System;
using System.Web;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    public abstract class NumberedSummaryViewModel : BaseAssetSummaryViewModel
    {
        [AttributeDefinition]
        public string Number { get; set; }

        [Column("ID")]
        public AssetLinkFieldViewModel ID { get; set; }

        public override string Subheading { get { return ID.Text; } }

        public override string PageTitle
        {
            get { return String.Format("{0} {1} {2}", ID.Text, Title.Text, Localize("PageTitleSuffix")); }
        }
    }
}
