/*
 * Single-value drop-down for a member's default role. It blocks editing when the asset is the
 * logged-in user, on top of the base rules. It also swaps in its own drop-down info, whose options
 * are filtered by a term read from licensing configuration.
 */
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util.ControlManager.Controls.DropDowns;
using ElviRa.Meta;

namespace ElviRa.Web.ControlManager.Controls
{
    public class DefaultRoleDropDown : SingleValueDropDown
    {

        public DefaultRoleDropDown(IControlManager controlManager, IScriptSite scriptSite,IMetaModel metaModel, ITextLinkBuilder textLinkBuilder)
            : base(controlManager, scriptSite, metaModel, textLinkBuilder)
        { }

        public override bool IsEditable(ControlInfo info)
        {
            // Compares the logged-in user with the asset's Oid, so users cannot change their own
            // default role here.
            return base.IsEditable(info) && Security.LoggedInUser != info.Asset.Oid;
        }

        protected override ElviRa.Web.Util.ControlManager.Controls.DropDowns.DropDownInfo CreateDropDownInfo(ControlInfo info)
        {
            return new DefaultRoleDropDownInfo(info, _metaModel);
        }

        /// <summary>
        /// Differs from the base DropDownInfo only by the extra filter term added at construction.
        /// </summary>
        internal class DefaultRoleDropDownInfo : DropDownInfo
        {
            public DefaultRoleDropDownInfo(ControlInfo info,IMetaModel metaModel)
                : base(info,metaModel)
            {
                // The filter term is the configuration value stored under the RoleNameMember key.
                AddFilterTerm(LicensingSettings.GetConfigurationValue(ConfigurationKey.RoleNameMember));
            }
        }

    }
}
