/*
 * Same multiselect modal action as the backlog variant, but for epics: the route object carries
 * the Epic type, and visibility follows whether the Epic asset type is visible.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    public class EpicMultiFieldUpdate : MultiselectMvcModalActionItem {
        public EpicMultiFieldUpdate(): base("MultiFieldUpdate", "MultiFieldUpdateDialog", new { workitemType = BaseAssetTypes.Epic }) {
            ModalPopupTitle = Locator.Resolve<Localization.ILocalizerResolver>().Resolve("Link'MultiFieldUpdate");
            ModalDialogClass = "multi-field-multi-assets";
        }

        public override bool Visible {
            get { return Helper.ToAssetType(BaseAssetTypes.Epic).IsVisible(); }
        }

        /// <summary>
        /// This is constant true regardless of selection; the epic check is made in Visible.
        /// </summary>
        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'MultiFieldUpdate"; }
        }
    }
}
