/*
 * Describes a filter item that is drawn only on the client. It records a display name, an
 * attribute token and the resolver that holds the filter value. Its label comes from turning the
 * token into an attribute definition and localizing that definition's display name. Change tests
 * and resets go straight to the resolver, and the item is never a checkbox.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Filters {
    public class DynamicFilterItem : IClientRenderableFilterItem {
        public DynamicFilterItem(string name, string attributeToken, IFilterResolver resolver) {
            Name = name;
            AttributeToken = attributeToken;
            Resolver = resolver;
        }

        public string Name { get; }

        public string AttributeToken { get; }

        public string ResolverName => Resolver.Name;

        public string RendererLabel {
            get {
                var attributeDefinition = Helper.ToAttributeDefinition(AttributeToken);
                return Global.Loc.Resolve(attributeDefinition.DisplayName);
            }
        }

        public IFilterResolver Resolver { get; }

        /// <summary>
        /// A dynamic item is drawn only on the client (DynamicRendererConfiguration), so it has no
        /// server renderer and no server control.
        /// </summary>
        public IFilterRenderer Renderer => null;

        public IFilterControl GetControl(IScriptSite scriptsite) => null;

        public IFilterControl GetControl(IScriptSite scriptsite, string changecode) => null;

        public bool IsCheckbox => false;

        /// <summary>
        /// The value lives only in the resolver; this item keeps no copy of it.
        /// </summary>
        public bool HasChanged() => Resolver.HasChanged();

        public void ResetValue() => Resolver.ResetValue();
        public bool AllowMultipleRenderersForSameResovler { get; set; }
        public bool ShouldNotRefreshBoardOnApplyFilter { get; set; }
        public string CallbackFunctionOnApplyFilter { get; set; }
    }
}
