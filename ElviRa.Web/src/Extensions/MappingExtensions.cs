/*
 * Registers query modifications on an IMapping, mostly derived from a gadget's settings. The
 * gadget-path methods turn the path into a dictionary and wrap it in GadgetParameters. They cast
 * its Settings to IStandaloneFilterSettings, so a gadget with other settings fails with
 * InvalidCastException when the method is called. The registered modification runs later against
 * the query the mapping builds, and each method returns the same mapping for chaining.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Extensions {
	public static class MappingExtensions {

		public static IMapping<T> WithApplicator<T>(this IMapping<T> mapping, string gadgetPath) {
			var parameters = new GadgetParameters(gadgetPath.AsDictionary());
			IQuerySettings querySettings = ((IStandaloneFilterSettings)parameters.Settings).Query;
			// The applicator collection is built once here and reused by every run of the
			// modification.
			FilterApplicatorCollection filterKeys = QuerySettingsBuilder.QueryFilterApplicators(querySettings);
			mapping.WithCustomQueryModification(query => {
				foreach(IFilterApplicator filterApplicator in filterKeys) {
					filterApplicator.ModifyQuery(query);
				}
			});
			return mapping;
		}

		public static IMapping<T> WithFilterApplicator<T>(this IMapping<T> mapping, string gadgetPath) {
			var parameters = new GadgetParameters(gadgetPath.AsDictionary());
			IQuerySettings querySettings = ((IStandaloneFilterSettings)parameters.Settings).Query;
			// Same pattern as WithApplicator, but the applicators come from GetFilterApplicators.
			FilterApplicatorCollection filterKeys = QuerySettingsBuilder.GetFilterApplicators(querySettings);
			mapping.WithCustomQueryModification(query => {
				foreach(IFilterApplicator filterApplicator in filterKeys) {
					filterApplicator.ModifyQuery(query);
				}
			});
			return mapping;
		}

		public static IMapping<T> Filter2TokenFromGadgetPath<T>(this IMapping<T> mapping, string gadgetPath, IEnumerable<string> otherFilterTerms = null) {
			var parameters = new GadgetParameters(gadgetPath.AsDictionary());
			IQuerySettings settings = ((IStandaloneFilterSettings)parameters.Settings).Query;
			mapping.WithCustomQueryModification(query => {
				// Tokens and services are resolved inside the lambda, so this work repeats on each
				// run of the modification.
				var result = QuerySettingsBuilder.ResolveFilterTokens(query, settings, Locator.Resolve<IFilterMeta>(), Locator.Resolve<ConfigFilters.IConfigFilterService>(), QuerySettingsBuilder.QueryFilterApplicators(settings), otherFilterTerms);
				// With an empty Filter2Token the query's existing Filter2 is left as it was.
				if(!string.IsNullOrEmpty(settings.Filter2Token)) {
					query.Filter2 = new QueryFilter2(result, Global.MetaModel);
				}
			});
			return mapping;
		}

		public static IMapping<T> ApplyFindFilter<T>(this IMapping<T> mapping, string gadgetPath) {
			var parameters = new GadgetParameters(gadgetPath.AsDictionary());
			IQuerySettings querySettings = ((IStandaloneFilterSettings)parameters.Settings).Query;
			if(!string.IsNullOrWhiteSpace(querySettings.FindFieldsToken) && querySettings.FindResolverKey != null) {
				// The find value is read and trimmed once, when this method is called; a blank
				// value means no modification is registered.
				var find = Global.FilterMeta.GetResolver(querySettings.FindResolverKey).LoadValue().Trim();
				if(find.Length > 0) {
					mapping.WithCustomQueryModification(query => {
						query.Find = new QueryFind(new AttributeSelection(querySettings.FindFieldsToken, Global.MetaModel), find);
					});
				}	
			}
			return mapping;
		}

		public static IMapping<T> Apply<T>(this IMapping<T> mapping, IFilterApplicator applicator) {
			mapping.WithCustomQueryModification(query => applicator.ModifyQuery(query));
			return mapping;
		}
	}
}
