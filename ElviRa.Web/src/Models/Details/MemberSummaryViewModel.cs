/*
 * Describes the Member detail summary. Profile, contact, role, license and manager fields are
 * bound to columns, and one collaborator flag is loaded as a plain attribute. The activity stream
 * tab is enabled.
 */
using System.Web;
using ElviRa.Web.Models.UI;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Member")]
    public class MemberSummaryViewModel : BaseAssetSummaryViewModel
    {
        /// <summary>
        /// Loaded through AttributeDefinition as a raw bool, unlike the Column-bound field view
        /// models below.
        /// </summary>
        [AttributeDefinition]
        public bool IsCollaborator { get; set; }

		[Column] public AvatarViewModel Avatar { get; set; }
        [Column] public TextFieldViewModel ShortName { get; set; }
        [Column] public TextFieldViewModel Username { get; set; }
        [Column] public ListViewModel DefaultRole { get; set; }
        [Column] public TextFieldViewModel Email { get; set; }
        [Column] public CheckBoxFieldViewModel NotifyViaEmail { get; set; }
        [Column] public CheckBoxFieldViewModel IsProtected { get; set; }
        [Column] public TextFieldViewModel PhoneNumber { get; set; }
        /// <summary>
        /// The UsesLicense column is shown as the UsesALicense check box.
        /// </summary>
        [Column("UsesLicense")] public CheckBoxFieldViewModel UsesALicense { get; set; }
        [Column] public ListViewModel IdeasRole { get; set; }
        [Column] public TextFieldViewModel LastAccess { get; set; }
        [Column] public SingleValueLookupViewModel Manager { get; set; }

        public override bool DisplayActivityStreamTab
        {
            get { return true; }
        }
    }
}
