/*
 * Describes the Environment detail summary. It has no Number of its own but builds its subheading
 * and page title from the ID column, and it turns off mentions and linking.
 */
using System;
using System.Web;
using ElviRa.Web.Models.UI;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Environment")]
    public class EnvironmentSummaryViewModel : BasicSummaryViewModel
    {
        [Column("ID")]
        public AssetLinkFieldViewModel ID { get; set; }

        /// <summary>
        /// Reads ID.Text, so the ID column must be loaded before the subheading or page title is
        /// requested.
        /// </summary>
        public override string Subheading { get { return ID.Text; } }

        public override string PageTitle
        {
            // For ID text ENV-4 and title Staging, this gives ENV-4 Staging followed by the
            // localized PageTitleSuffix, joined by single spaces.
            get { return String.Format("{0} {1} {2}", ID.Text, Title.Text, Localize("PageTitleSuffix")); }
        }

        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set;}
        [Column]
        public AssetLinkFieldViewModel CreatedBy { get; set; }
        [Column]
        public TextFieldViewModel ChangeDate { get; set; }
        [Column] 
        public AssetLinkFieldViewModel ChangedBy { get; set; }
        /// <summary>
        /// An environment counts as closed when its IsInactive attribute is set.
        /// </summary>
        [AttributeDefinition("IsInactive")]
        public override bool IsClosed { get; set; }

        public override bool IsAssetTypeMentionable
        {
            get { return false; }
        }

        public override bool IsLinkCapable
        {
            get { return false; }
        }
    }
}
