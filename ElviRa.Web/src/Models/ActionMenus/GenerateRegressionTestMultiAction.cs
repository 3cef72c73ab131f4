/*
 * A popup menu item that creates regression tests. It is shown only when the RegressionTest asset
 * type is visible. It is enabled only when the user's effective rights in at least one scope of
 * the current context include every right in the "EditRegressionTests" set.
 */
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    public class GenerateRegressionTestMultiAction : MultiselectPopupActionItem
    {
        private readonly Config.IContextManager _ctx;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public GenerateRegressionTestMultiAction(Config.IContextManager ctx, IMetaModel meta, Services services)
            :base ("Widgets/Popups/CreateRegressionTestsFromAcceptanceTests")
        {
            _ctx = ctx;
            _services = services;
            // The required rights are read once, at construction, and reused on every Enabled
            // check.
            _rights = meta.Rights("EditRegressionTests");
        }

        public override bool Visible
        {
            get { return Helper.ToAssetType("RegressionTest").IsVisible(); }
        }

        public override bool Enabled
        {
            // An empty scope context gives false, because Any finds no match.
            get { return _ctx.ScopeContext.Any(scope => _services.GetEffectiveRights(scope).HasAll(_rights)); }
        }

        public override string Tag
        {
            get { return "Link'Generate RegressionTest"; }
        }
    }
}
