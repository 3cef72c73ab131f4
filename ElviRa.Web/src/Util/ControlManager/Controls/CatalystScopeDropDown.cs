/*
 * Provides an auto-refreshing single-value drop-down whose choices are narrowed by an extra
 * "+Parent" filter term. The nested info class appends that term after the base DropDownInfo
 * constructor has built its filter, so the term is joined onto whichever quick-values or
 * valid-values filter is already there.
 */
using ElviRa.ServiceLocator;
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util.ControlManager.Controls.DropDowns;

namespace ElviRa.Web.Util.ControlManager.Controls {
    internal sealed class CatalystScopeDropDown : AutoRefreshingSingleValueDropDown {
        public CatalystScopeDropDown(IControlManager controlManager,
                                   IScriptSite scriptSite,
                                   IMetaModel metaModel,
                                   ITextLinkBuilder textLinkBuilder)
        : base(controlManager, scriptSite, metaModel, textLinkBuilder) { }

        protected override DropDownInfo CreateDropDownInfo(ControlInfo info) {
            return new CatalystDefaultRoleDropDownInfo(info, _metaModel);
        }


        internal class CatalystDefaultRoleDropDownInfo : DropDownInfo {
            public CatalystDefaultRoleDropDownInfo(ControlInfo info, IMetaModel metaModel) : base(info, metaModel) {
                // With an existing filter F this yields "(F);+Parent"; with no filter it is just
                // "+Parent".
                AddFilterTerm("+Parent");
            }
        }
    }
}
