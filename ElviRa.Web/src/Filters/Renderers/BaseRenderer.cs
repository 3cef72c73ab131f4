/*
 * Serves as the common base for filter renderers. It holds the filter meta and a Configuration,
 * resolves the label, reads the query's asset list and picks a CSS class from the resolver's
 * state. Subclasses implement CreateControl and build their controls from these members.
 * Configuration.Load fills the basic settings from a profile and returns the same instance, so the
 * call can be chained.
 */
#region Imports

using System;

using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;

#endregion

namespace ElviRa.Web.Filters.Renderers {
    public abstract class BaseRenderer : IClientFilterRenderer {

        public class Configuration {
            public Configuration() {
                ShowSelectedValue = true;
            }

            public String Label { get; set; }
            public string LabelAttribute { get; set; }
            public bool AutoPostBack { get; set; }
            public Helper.CoerceType CoerceAction { get; set; }
            public bool ShowSelectedValue { get; set; }
            public string DisabledPredicateName { get; set; }
            public string VisiblePredicateName { get; set; }
            public IQuery2 Query { get; set; }

            /// <summary>
            /// Reads only Coerce, AutoPostBack, ShowSelectedValue, Label and LabelAttribute; the
            /// predicate names and Query are left as they were. Coerce falls back to
            /// CoerceType.Default, and ShowSelectedValue starts true.
            /// </summary>
            public Configuration Load(IProfile profile) {
                Helper.CoerceType coerceAction;
                Helper.ProfileEnum(profile, "Coerce", out coerceAction, Helper.CoerceType.Default);
                bool autopostback = false;
                Helper.ProfileBool(profile, "AutoPostBack", ref autopostback);
                bool showSelectedValue = true;
                Helper.ProfileBool(profile, "ShowSelectedValue", ref showSelectedValue, true);

                Label = profile["Label"].Value;
                LabelAttribute = profile["LabelAttribute"].Value;
                CoerceAction = coerceAction;
                AutoPostBack = autopostback;
                ShowSelectedValue = showSelectedValue;
                return this;
            }
        }
        private readonly Configuration _configuration;

        public abstract IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode);

        /// <summary>
        /// Read from the current HttpContext's Items, so it works only during a request that stored
        /// a page under "Page".
        /// </summary>
        protected static IBasePage Page => (IBasePage) System.Web.HttpContext.Current.Items["Page"];

        protected IFilterMeta FilterMeta { get; private set; }

        protected IQuery2 Query => _configuration.Query;

        protected bool AutoPostBack => _configuration.AutoPostBack;

        protected Helper.CoerceType CoerceAction => _configuration.CoerceAction;

        protected bool ShowSelectedValue => _configuration.ShowSelectedValue;

        protected BaseRenderer(IFilterMeta filterMeta, Configuration configuration) {
            _configuration = configuration;
            FilterMeta = filterMeta;
        }

        /// <summary>
        /// An explicit Label key wins over the attribute named by LabelAttribute. The result is
        /// localized, and null means no label at all.
        /// </summary>
        public virtual String Label {
            get {
                var tag = GetLabelTag(_configuration.Label, _configuration.LabelAttribute);
                return !string.IsNullOrEmpty(tag) ? Global.Loc.Resolve(tag) : null;
            }
        }

        private static string GetLabelTag(string labeltag, string labelattribtag) {
            if ( !string.IsNullOrEmpty(labeltag) ) {
                return labeltag;
            }
            if ( !string.IsNullOrEmpty(labelattribtag) ) {
                return Global.MetaModel.GetAttributeDefinition(labelattribtag).DisplayName;
            }
            return null;
        }

        public virtual bool Disabled => false;
        public virtual bool Visible => true;

        public virtual bool DisplayDefault => false;

        /// <summary>
        /// By default, a quick lookup action is offered exactly when the renderer is visible.
        /// </summary>
        public virtual bool HasQuickLookupAction => Visible;

        protected virtual IAssetType QueryAssetType => Query.AssetType;

        protected AssetList RetrieveAssetList() {
            return RetrieveAssetList(Query, false);
        }

        public AssetList RetrieveCachedAssetList() {
            return RetrieveAssetList(Query, true);
        }

        protected AssetList RetrieveAssetList(IQuery2 q) {
            return RetrieveAssetList(q, false);
        }

        /// <summary>
        /// A null query yields null rather than an empty list. Every retrieval flattens definitions
        /// and bypasses the asset cache. Only the uncached variant also bypasses the query cache,
        /// so RetrieveCachedAssetList may reuse earlier query results.
        /// </summary>
        private AssetList RetrieveAssetList(IQuery2 q, bool cached) {
            if (q == null) return null;

            var options = ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.IgnoreAssetCache;
            if (!cached) {
                options |= ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache;
            }
            var results = Global.ServicesFrontEnd.Retrieve(q, options);
            return results.Assets;
        }

        /// <summary>
        /// A pending change takes priority and gives "pending". Otherwise the class is "notdefault"
        /// when the value changed, and there is no class when neither applies.
        /// </summary>
        protected static string GetCss(IFilterResolver resolver) {
            if ( !resolver.HasPending() ) {
                return resolver.HasChanged() ? "notdefault" : null;
            }
            return "pending";
        }
    }
}
