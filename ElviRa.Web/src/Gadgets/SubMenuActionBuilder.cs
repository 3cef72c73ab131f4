/*
 * Two builders reuse FluffyActionMenuBuilder's registration flow with a link group passed in
 * directly. SubMenuActionBuilder sends every added action into an existing SubMenuAction and
 * builds simpler popup links. MultiActionMenuBuilder makes a multi-select menu with no asset. It
 * throws NotSupportedException when a visible link needs a single asset, such as Execute,
 * ExportMPX, PopupSelect, Postback or SelectRow.
 */
using System.Collections.Generic;
namespace ElviRa.Web.Gadgets {
    internal class SubMenuActionBuilder : FluffyActionMenuBuilder {
        private readonly SubMenuAction subMenu;
        /// <summary>
        /// The parent's asset is passed on, so nested links are checked for visibility and active
        /// state against the same asset.
        /// </summary>
        public SubMenuActionBuilder(SubMenuAction subMenu, Settings.ActionLinkSettingsChildEnum links, IScriptSite builderSite, string postBackKey, Asset asset) : base(links, builderSite, postBackKey, asset) {
            this.subMenu = subMenu;
        }

        /// <summary>
        /// Overrides the lazily created menu, so every Register method adds into the submenu
        /// instead.
        /// </summary>
        protected override IActionAggregator ActionAggregator => this.subMenu;

        /// <summary>
        /// The URL holds only Page and ResetGadget, with no asset context, UniqueID, Parameters or
        /// Bubble data, and the BaseControl check is not made.
        /// </summary>
        protected override void RegisterPopupAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            V1Url url = new V1Url();
            url.SetParameter("Page", settings.Control);
            url.SetParameter("ResetGadget", this.PostBackKey);

            this.ActionAggregator.AddAction(new MultiSelectPopupAction(Global.Loc.Resolve(settings.Name), active, quick, url.ToString()));
        }
    }

    internal class MultiActionMenuBuilder : FluffyActionMenuBuilder {
        public MultiActionMenuBuilder(Settings.ActionLinkSettingsChildEnum c, IScriptSite buildersite, string postbackkey, ICollection<FluffyAction> moreActions)
            : base(c, buildersite, postbackkey, moreActions) { }

        /// <summary>
        /// Together with MenuType, this is copied into the base's menu when it is first created.
        /// </summary>
        protected override bool IsMultiSelect => true;

        protected override FluffyActionMenu.MenuTypeList MenuType => FluffyActionMenu.MenuTypeList.MultiSelect;

        protected override void RegisterPopupAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            V1Url url = new V1Url();
            url.SetParameter("Page", settings.Control);
            url.SetParameter("ResetGadget", this.PostBackKey);

            this.ActionAggregator.AddAction(new MultiSelectPopupAction(Global.Loc.Resolve(settings.Name), active, quick, url.ToString()));
        }

        /// <summary>
        /// Throws when a visible Execute link is reached; links hidden by their predicates never
        /// reach here.
        /// </summary>
        protected override void RegisterExecuteAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            throw new System.NotSupportedException("Multi Action Link Type: Execute Not Supported");
        }

        /// <summary>
        /// Builds the same ExecuteMultiAction as the base method: the operation names and localized
        /// title, with no asset oid.
        /// </summary>
        protected override void RegisterExecuteMultiAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            this.ActionAggregator.AddAction(new ExecuteMultiAction(settings.Action, Global.Loc.Resolve(settings.Name), active, quick));
        }

        protected override void RegisterExportMPXAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            throw new System.NotSupportedException("Multi Action Link Type: ExportMPX Not Supported");
        }

        protected override void RegisterPopupSelectAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            throw new System.NotSupportedException("Multi Action Link Type: Popup Select Not Supported");
        }

        protected override void RegisterPostbackAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            throw new System.NotSupportedException("Multi Action Link Type: Postback Not Supported");
        }

        protected override void RegisterSelectRowAction(Settings.IActionLinkSettings settings, bool active, bool quick) {
            throw new System.NotSupportedException("Multi Action Link Type: SelectRow Not Supported");
        }
    }
}
