/*
 * Configures a multiselect modal menu action for primary workitems, handing the base class the
 * names MultiFieldUpdate and MultiFieldUpdateDialog plus a route object carrying the workitem
 * type.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus {
    public class BacklogMultiFieldUpdate : MultiselectMvcModalActionItem {
        public BacklogMultiFieldUpdate(): base("MultiFieldUpdate", "MultiFieldUpdateDialog", new { workitemType = BaseAssetTypes.PrimaryWorkitem }) {
            // The title text comes from the localizer, using the same key that Tag returns.
            ModalPopupTitle = Locator.Resolve<Localization.ILocalizerResolver>().Resolve("Link'MultiFieldUpdate");
            ModalDialogClass = "multi-field-multi-assets";
        }

        public override bool Visible {
            get { return Helper.ToAssetType(BaseAssetTypes.PrimaryWorkitem).IsVisible(); }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'MultiFieldUpdate"; }
        }
    }
}
