/*
 * Applies a saved "My Filter" from the user profile to a query settings tree and reports which
 * company filter applicators end up active. Apply first clears every applicator and resolver in
 * the tree through RecurseResetFilterApplicators, so no earlier value leaks through. It then
 * records the chosen filter key and loads that filter's expression into a cleaned QueryContext.
 * Each term of the context is copied onto custom relation attributes of the query's concrete
 * types. Terms that no existing applicator accepts get a dynamic applicator added by name.
 * GetDynamicFilterInformation later reads those "Dynamic/" names back through the profile's
 * FilterManager modifiers.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Settings;

namespace ElviRa.Web.DomainServices {
    public class MyFilterService {
        public static IEnumerable<string> Apply(object obj, IQuerySettings query, IFilterSettings newFilter) {
            RecurseResetFilterApplicators(query);

            // The cast throws if obj is anything but a string or null; the id is a profile path to
            // a saved filter.
            var id = (string)obj;
            // With no id, the filter tree is left fully reset, and the list is the one just
            // cleared and re-filled by the reset.
            if (id == null) {
                return query.CompanyFilterApplicators;
            }
            // "*" means no saved filter: the selected-filter resolver is given null, and nothing
            // else is applied.
            if (id == "*") {
                SetSelectedMyFilter(newFilter, null);
                return query.CompanyFilterApplicators;
            }
            SetSelectedMyFilter(newFilter, id);
            var context = GetContext(id);
            var assetType = QuerySettingsBuilder.QueryAssetType(query, Global.MetaModel);
            var filter = context.ToFilter(assetType);
            foreach (QueryContext.Term term in context.Terms) {
                foreach (var concrete in assetType.ConcreteAssetTypes) {
                    var attrs = Helper.GetCustomAttributes(concrete);
                    // A term on asset type T is also copied onto each custom relation attribute
                    // whose related type is T, so wrapper relations get filtered the same way.
                    foreach (var attr in attrs) { // look for wrappers
                        if (attr.AttributeType == ElviRa.AttributeType.Relation && attr.RelatedAssetType.Is(term.AssetType)) {
                            filter.Set(attr, term.Polarity, term.Values);
                        }
                    }
                }
            }
            var fas = QuerySettingsBuilder.QueryFilterApplicators(query);
            foreach (var term in filter.Terms) {
                // Any short-circuits on the first applicator that stores the term in its resolver;
                // only terms nobody takes fall through to a dynamic applicator.
                if (!fas.Any(app => app.TryToSaveToResolver(term))) {
                    var key = Locator.Resolve<IFilterManager>().GetDynamicApplicator(term);
                    var app = Global.FilterMeta.GetFilterApplicator(key);
                    query.CompanyFilterApplicators.Add(app.Name);
                }
            }
            return query.CompanyFilterApplicators;
        }

        public static IList<FilterNameAndAttributeToken> GetDynamicFilterInformation(IQuerySettings query) {
            var dynamicFilterInformation = new List<FilterNameAndAttributeToken>();
            query.CompanyFilterApplicators.Where(txt => txt.StartsWithOrdinal("Dynamic/"))
                .ForEach(key => {
                    var mgr = Global.CurrentUserProfile["FilterManager"];
                    // The modifier path is "Modifiers/" plus the full key, e.g.
                    // "Modifiers/Dynamic/X", and its AttributeDefinition value becomes the
                    // attribute token.
                    var modifier = mgr["Modifiers/" + key];
                    var attribute = modifier["AttributeDefinition"].Value;
                    dynamicFilterInformation.Add(new FilterNameAndAttributeToken { AttributeToken = attribute, Name = key });
                }
            );
            return dynamicFilterInformation;
        }

        public static void SetSelectedMyFilter(IFilterSettings settings, string value) {
            var mgr = Locator.Resolve<IFilterManager>();
            string key;
            // key is filled by the out parameter even when the call returns false; in that case
            // the resolver key on settings is left as it was but the value is still saved through
            // key.
            if (mgr.GetSelectedMyFilterKey(settings.ProfilePath, out key)) {
                settings.SelectedMyFilterResolverKey = key;
            }
            Global.FilterMeta.GetResolver(key).SaveValue(value);
        }

        private static QueryContext GetContext(string path) {
            var exp = Global.CurrentUserProfile[path + "/Expression"];
            var token = exp.Value;
            var ctxt = new QueryContext(token, Global.MetaModel);
            // this cleans up bad tokens in the "My Filters"
            foreach (QueryContext.Term term in ctxt.Terms) {
                // Terms with no values are removed, and when that changes the token the cleaned
                // token is written back to the profile.
                if (term.Values.Count == 0) {
                    ctxt.Remove(term.AssetType);
                }
            }
            if (ctxt.Token != token) {
                exp.Value = ctxt.Token;
            }

            // Go through QueryContext and check if it contains 
            // anything that shows the user doesn't want to see
            Global.DefaultContextMap.ApplyToContext(ctxt);

            return ctxt;
        }

        /// <summary>
        /// Order matters: applicators and the find resolver are reset before
        /// CompanyFilterApplicators is cleared, then EnsureAllCustomAndMoreApplicators refills the
        /// defaults; sub-queries get the same treatment depth-first.
        /// </summary>
        public static void RecurseResetFilterApplicators(IQuerySettings qs) {
            var fas = QuerySettingsBuilder.QueryFilterApplicators(qs);
            foreach (var app in fas) {
                app.ResetResolver();
            }
            if (qs.FindResolverKey != null) {
                Global.FilterMeta.GetResolver(qs.FindResolverKey).ResetValue();
            }
            qs.CompanyFilterApplicators.Clear();
            QuerySettingsBuilder.EnsureAllCustomAndMoreApplicators(qs);
            foreach (var child in qs.SubQueries) {
                RecurseResetFilterApplicators(child);
            }
        }
    }
}
