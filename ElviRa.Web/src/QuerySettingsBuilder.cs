/*
 * Turns an IQuerySettings description into a configured IQuery2, using Global.MetaModel,
 * Global.FilterMeta and services from the locator as shared state. A base or intermediate query is
 * created first from the asset type, relation and parent-relation tokens. ConfigureQuery then
 * layers on sort, filters, find text, recursive subqueries, a pruned attribute selection and
 * context, in an order that later steps depend on. Filter2 tokens may be whole-token placeholders
 * for the tracked-epics filter, or may contain a marker that is expanded into tokens from the
 * config filter service and the query-filter applicators. The Ensure* methods build filter items
 * for custom and more attributes, and can append new applicator keys to the settings'
 * CompanyFilterApplicators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Models;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;
using ElviRa.Web.Visibility;

namespace ElviRa.Web
{
	public class QuerySettingsBuilder
	{
		/// <summary>
		/// Marker inside a Filter2 token, replaced with the extra filter tokens built by
		/// BuildMoreFiltersToken.
		/// </summary>
		private const string MORE_FILTER_TOKEN_REPLACE = "${GADGETS_MORE_FILTERS}";
		/// <summary>
		/// Whole-token placeholders; a Filter2 token equal to one of these is swapped for the
		/// generated tracked-epics filter, in its normal or alternate form.
		/// </summary>
		private const string TRACKED_EPICS_FILTER_TOKEN_REPLACE = "${TRACKED_EPICS_FILTER}";
		private const string TRACKED_EPICS_ALTERNATE_FILTER_TOKEN_REPLACE = "${TRACKED_EPICS_ALTERNATE_FILTER}";

		/// <summary>
		/// Bit values: SortInfo 2, ContextInfo 8, TopLevelQueryOnly 16, FilterInfo 32, so FullQuery
		/// is 1|2|8|32 = 43. A FullQuery test needs all of those bits. Adding TopLevelQueryOnly
		/// (43|16 = 59) keeps the full treatment but skips building subqueries.
		/// </summary>
		[Flags]
		public enum Reason {
			FullQuery               = 1|SortInfo|FilterInfo|ContextInfo,
			SortInfo                = 1 << 1,
			ContextInfo             = 1 << 3,
			TopLevelQueryOnly       = 1 << 4,
			FilterInfo              = 1 << 5
		}

		/// <summary>
		/// Starts from CreateIntermediateQuery, which may be rooted on a relation rather than an
		/// asset type. A null attseltoken falls back to the raw ColumnSelectionToken, without going
		/// through ColumnSelection as BuildQuery does.
		/// </summary>
		public static IQuery2 BuildIntermediateQuery(IQuerySettings qs, string attseltoken, Reason reason) {
			IQuery2 q = CreateIntermediateQuery(qs);

			if (q == null) {
				return null;
			}

			if(attseltoken == null) {
				attseltoken = qs.ColumnSelectionToken;
			}

			AttributeSelection sel = new AttributeSelection(attseltoken, Global.MetaModel);

			return ConfigureQuery(qs, reason, sel, q, Global.FilterMeta);
		}

		public static IQuery2 BuildQuery(IQuerySettings qs, string attseltoken) {
			return BuildQuery(qs, attseltoken, Reason.FullQuery);
		}

		/// <summary>
		/// A null attseltoken is replaced by the token of the attribute selection parsed from the
		/// settings' column selection. A null column token yields an empty ColumnSelection.
		/// </summary>
		public static IQuery2 BuildQuery(IQuerySettings qs, string attseltoken, Reason reason) {
			if(attseltoken == null) {
				attseltoken = ColumnSelection(qs.ColumnSelectionToken).GetAttributeSelection().Token;
			}

			return BuildQuery(qs, reason, new AttributeSelection(attseltoken, Global.MetaModel), null);
		}

		/// <summary>
		/// Also called recursively for subqueries, with parent set to the enclosing query so that
		/// relation-based settings can hang off it. Returns null when the settings are disabled.
		/// </summary>
		public static IQuery2 BuildQuery(IQuerySettings qs, Reason reason, AttributeSelection sel, IQuery2 parent) {
			IQuery2 q = CreateBaseQuery(qs, parent);

			if (q == null) {
				return null;
			}

			return ConfigureQuery(qs, reason, sel, q, Global.FilterMeta);
		}

		public static IQuery2 ConfigureQuery(IQuerySettings qs, Reason reason, AttributeSelection sel, IQuery2 q, IFilterMeta filterMeta) {
			// Callers must handle null: a QueryEnabled predicate that evaluates false stops all
			// configuration.
			if (qs.QueryEnabled != null && !Predicate.EvaluateToken(qs.QueryEnabled)) {
				return null;
			}

			if ((reason & Reason.SortInfo) == Reason.SortInfo) {
				if (qs.OrderByToken != null) {
					// An order token the meta model rejects is ignored, and the query keeps its
					// existing OrderBy.
					try {
						q.OrderBy = OrderBy.FromToken(qs.OrderByToken, Global.MetaModel);
					}
					catch (MetaException) {
					}
				}
			}

			// Runs whatever the reason. An empty ordering gets the asset type's default attribute,
			// ascending.
			if (q.OrderBy.Count == 0 && q.AssetType.DefaultOrderByAttribute != null) {
				q.OrderBy = q.OrderBy.MajorSort(q.AssetType.DefaultOrderByAttribute, Order.Ascending);
			}

			// Filters and find text go on before subqueries and selection are built.
			if ((reason & Reason.FilterInfo) == Reason.FilterInfo) {
				ModifyFullQuery(q, qs, filterMeta);
			}

			// ConsiderDeleted is overwritten every time and defaults to false when the setting is
			// absent or unparsable.
			q.ConsiderDeleted = Helper.ToBool(qs.ConsiderDeleted, false);

			// Only ever switches history on; an existing true value is never cleared here.
			if(qs.IsHistorical) {
				q.IsHistorical = true;
			}

			// Each sub-setting is built with the same reason and selection, with q as its parent.
			if (((reason & Reason.FullQuery) == Reason.FullQuery) && (reason & Reason.TopLevelQueryOnly) != Reason.TopLevelQueryOnly) {
				foreach(IQuerySettings item in qs.SubQueries) {
					BuildQuery(item, reason, sel, q);
				}
			}

			// Keeps only the selected attributes whose owning type is in q's type hierarchy in
			// either direction. For example, a selection holding attributes of q's type and of an
			// unrelated type keeps only the first.
			if ((reason & Reason.FullQuery) == Reason.FullQuery) {
				AttributeSelection newSel = new AttributeSelection();
				for (int i = 0; i < sel.Count; i++) {
					if (q.AssetType.Is(sel[i].AssetType) || sel[i].AssetType.Is(q.AssetType)) {
						newSel.Add(sel[i]);
					}
				}

				// Each of the three state attributes is looked up separately, so a type lacking
				// one still gets the others added.
				try {
					IAttributeDefinition stateDef = q.AssetType.GetAttributeDefinition("AssetState");
					if (!newSel.Contains(stateDef)) {
						newSel.Add(stateDef);
					}
				}
				catch(MetaException) {} //type doesn't have this attr.

				try {
					IAttributeDefinition inactiveDef = q.AssetType.GetAttributeDefinition("IsInactive");
					if (!newSel.Contains(inactiveDef)) {
						newSel.Add(inactiveDef);
					}
				}
				catch(MetaException) {} //type doesn't have this attr.

				try {
					IAttributeDefinition isdeletedDef = q.AssetType.GetAttributeDefinition("IsDeleted");
					if (!newSel.Contains(isdeletedDef)) {
						newSel.Add(isdeletedDef);
					}
				}
				catch(MetaException) {} //type doesn't have this attr.

				q.Selection = newSel;
			}

			// The default context map has to be applied before the ignore-context step below,
			// which removes types from this context.
			if ((reason & Reason.ContextInfo) == Reason.ContextInfo) {
				ContextMapSelection defaultContextMap = Global.DefaultContextMap;
				defaultContextMap.ApplyToContext(q.Context);
			}

			// The dynamic filter is applied directly to the query, and the filter-context
			// variables are then bound for the filter tokens.
			if ((reason & Reason.FilterInfo) == Reason.FilterInfo) {
				if (qs.DynamicFilterToken != null) {
					new DynamicFilter(qs.DynamicFilterToken, Global.MetaModel).Apply(q);
				}

				ApplyFilterContext(q, qs);
			}

			if((reason & Reason.FilterInfo) == Reason.FilterInfo) {
				// The removal walks q and each nested SubQuery, taking every listed asset type out
				// of each context.
				if(qs.IgnoreContextToken != null) {
					ApplyIgnoreContext(q, new AssetTypeSelection(qs.IgnoreContextToken, Global.MetaModel));
				}
			}

			return q;
		}

		/// <summary>
		/// $Me is set to the logged-in user first; the settings' own FilterContext is merged in
		/// afterwards.
		/// </summary>
		private static void ApplyFilterContext(IQuery2 q, IQuerySettings qs) {
			if (Security.LoggedInUser != null) {
				q.FilterContext["$Me"] = Security.LoggedInUser;
			}
			q.FilterContext.Merge(qs.FilterContext);
		}

		private static void ApplyIgnoreContext(IQuery2 q, AssetTypeSelection list) {
			for(IQuery2 n = q; n != null; n = n.SubQuery) {
				foreach(IAssetType type in list) {
					n.Context.Remove(type);
				}
			}
		}

		/// <summary>
		/// With a relation token, the query is rooted on that relation with no parent, using either
		/// a false flag or the parent relation. Without one, it falls back to a plain base query.
		/// </summary>
		private static IQuery2 CreateIntermediateQuery(IQuerySettings qs) {
			if (!IsQueryEnabled(qs)) {
				return null;
			}

			if(qs.RelationToken == null) {
				return CreateBaseQuery(qs, null);
			}

			IAttributeDefinition rel = Global.MetaModel.GetAttributeDefinition(qs.RelationToken);

			if(qs.ParentRelationToken == null) {
				return new Query2(null, rel, false);
			}

			return new Query2(null, rel, Global.MetaModel.GetAttributeDefinition(qs.ParentRelationToken));
		}

		/// <summary>
		/// Precedence: asset type with parent relation, then asset type alone, then relation (which
		/// needs a parent query), then group relation, which is not implemented. Settings with none
		/// of these throw.
		/// </summary>
		private static IQuery2 CreateBaseQuery(IQuerySettings qs, IQuery2 parent) {
			if (!IsQueryEnabled(qs)) {
				return null;
			}
			
			IQuery2 query = null;
			if(qs.AssetTypeToken != null  && qs.ParentRelationToken != null) {
				query = new Query2(Global.MetaModel.GetAssetType(qs.AssetTypeToken),
							Global.MetaModel.GetAttributeDefinition(qs.ParentRelationToken));
			} else if(qs.AssetTypeToken != null ) {
				query = new Query2(Global.MetaModel.GetAssetType(qs.AssetTypeToken));
			} else if (qs.RelationToken != null) {
				if (parent == null) {
					throw new Exception("Parent Query cannot be null when using a relationship.");
				}

				if (qs.ParentRelationToken != null) {
					query = parent.GetSubQuery(Global.MetaModel.GetAttributeDefinition(qs.RelationToken),
									Global.MetaModel.GetAttributeDefinition(qs.ParentRelationToken));
				} else {
					// The tree flag uses bool.Parse, so any TreeToken other than true/false text
					// throws FormatException.
					query = parent.GetSubQuery(Global.MetaModel.GetAttributeDefinition(qs.RelationToken),
									   qs.TreeToken != null && bool.Parse(qs.TreeToken));
				}
			}  else if (qs.GroupRelationToken != null) {
				throw new NotImplementedException("Group Relation Query");
			}

			if (query == null) {
				throw new Exception("Could not Build a query from QuerySettings");
			}

			return query;
		}

		/// <summary>
		/// A missing QueryEnabled predicate counts as enabled.
		/// </summary>
		private static bool IsQueryEnabled(IQuerySettings qs) {
			return qs.QueryEnabled == null || Predicate.EvaluateToken(qs.QueryEnabled);
		}

		/// <summary>
		/// Applies filters, then sets Find only when both find tokens are present and the resolved
		/// search text is non-blank after trimming.
		/// </summary>
		public static void ModifyFullQuery(IQuery2 q, IQuerySettings qs, IFilterMeta filterMeta) {
			
			ApplyFilter(q, qs, filterMeta);

			if (qs.FindFieldsToken != null && qs.FindResolverKey != null) {
				string findString = filterMeta.GetResolver(qs.FindResolverKey).LoadValue().Trim();
				if (findString.Length > 0) {
					AttributeSelection findFields = new AttributeSelection(qs.FindFieldsToken, Global.MetaModel);

					// When text fields are excluded, only the configured find fields are searched.
					// Otherwise they are merged with every text attribute of the query's asset
					// type.
					if (qs.ExcludeTextFieldsFromFind) {
						q.Find = new QueryFind(findFields, findString);
						return;
					}

					AttributeSelection textFields = Helper.GetTextAttributes(QueryAssetType(qs, Global.MetaModel));

					q.Find = new QueryFind(
						AttributeSelection.Merge(new IEnumerable<IAttributeDefinition>[] { findFields, textFields }),
						findString);
				}
			}
		}

		/// <summary>
		/// filterTokens may come from the alternate token, but Filter2 is only assigned when the
		/// primary Filter2Token is non-empty.
		/// </summary>
		private static void ApplyFilter(IQuery2 q, IQuerySettings qs, IFilterMeta filterMeta) {
			FilterApplicatorCollection apps = QueryFilterApplicators(qs, filterMeta);
			IConfigFilterService configFilterService = Locator.Resolve<IConfigFilterService>();
			string filterTokens = ResolveFilterTokens(
										q, qs, filterMeta, configFilterService,
										apps);

			if (!string.IsNullOrEmpty(qs.Filter2Token)) {
				q.Filter2 = new QueryFilter2(filterTokens, Global.MetaModel);
			}

			// When any valid applicators exist they replace the plain FilterToken entirely. The
			// config filter service is applied last in both cases.
			if (apps.Any()) {
				foreach (IFilterApplicator app in apps) {
					app.ModifyQuery(q);
				}
			} else {
				if (qs.FilterToken != null) {
					q.Filter.FromToken(qs.FilterToken, Global.MetaModel);
				}
			}
			
			configFilterService.Apply(filterMeta.Context, qs, q);
		}

		/// <summary>
		/// The primary part joins every term with semicolons. The bracketed part is either just
		/// Scope=$Scope (alternate), or each term normalised through QueryFilter2, wrapped in
		/// parentheses, followed by ID=$Search and the more-filters marker. The result is
		/// "primary;-Epic.SuperAndUp:Epic[bracketed]". The marker left inside is expanded
		/// afterwards by ReplaceMoreFiltersPlaceholder.
		/// </summary>
		public static string ResolveTrackedEpicsFilter(IEnumerable<string> otherFilterTerms = null, bool isAlternate = false) {
			var filterTerms = new List<string> {
				//Epic Filters
				"(Epic.SuperAndMe=$Epic|Epic.Super=$EpicUnassigned)",
				"(Epic.SuperAndUp=$EpicRoot|Epic.Super=$EpicRootUnassigned)",
				"Epic.Scope=$Scope",
				"Epic.Category=$Category",
				"Epic.Status=$Status",
				"(Epic.StrategicThemes=$StrategicTheme|Epic.StrategicThemes.@Count=$StrategicThemeCount)",
				"(Epic.Owners=$Owners|Epic.Owners.@Count=$OwnersCount)",
				"Epic.Team=$TargetTeam",
				"Epic.AssetState!=$AssetState",
				"Epic.EffectiveAssetState=$EffectiveAssetState",
				"(Epic.SubsMeAndDown:PrimaryWorkitem[AssetState!=$AssetState].Team=$Team|Epic.Team=$Team)",
				"Epic.BlockingIssues[AssetState!='Closed'].@Any=$ShowBlockedOnly",
				"(Epic.StrategicThemes.Level=$StrategicThemesLevel|Epic.StrategicThemes.Level.@Count=$StrategicThemesLevelCount)",
				"(Epic.SubsMeAndDown[AssetState!='Dead'].ParentAndUp:Theme=$Theme|Epic.SubsMeAndDown:PrimaryWorkitem[AssetState!='Dead';Parent].@Count=$ThemeCount)",
				"Epic.StrategicThemes=$DefaultStrategicTheme"
			};

			if (otherFilterTerms != null) {
				filterTerms.AddRange(otherFilterTerms);
			}

			string filterTerm = String.Join(";", filterTerms);
			//Epic Alernate Filter
			string alternateFilterTerm = isAlternate ? "Scope=$Scope" : String.Join(";", filterTerms.Select((f) => "(" + new QueryFilter2(f, Global.MetaModel).Token + ")")) + ";ID=$Search" + MORE_FILTER_TOKEN_REPLACE;

			string actualfilterTerm = $"{filterTerm};-Epic.SuperAndUp:Epic[{alternateFilterTerm}]";

			return actualfilterTerm;
		}

		public static string ResolveFilterTokens(IQuery2 q, IQuerySettings qs, IFilterMeta filterMeta,
			IConfigFilterService configFilterService, FilterApplicatorCollection apps,
			IEnumerable<string> otherFilterTerms = null) {
			string queryFilterToken;
			bool alternatefilterValue;
			// The alternate token is used only when both it and the resolver key are set and the
			// resolved value parses as true. Values such as "false", "yes" or empty text fall back
			// to Filter2Token.
			queryFilterToken = qs.AlternateFilter2Token != null && qs.TokenResolverKey != null &&
			                   bool.TryParse(filterMeta.GetResolver(qs.TokenResolverKey).LoadValue(),
				                   out alternatefilterValue) &&
			                   alternatefilterValue
				? qs.AlternateFilter2Token
				: qs.Filter2Token;
			return ResolveFilterTokens(q, qs, filterMeta, configFilterService, apps, queryFilterToken, otherFilterTerms);
		}

		public static string ResolveFilterTokens(IQuery2 q, IQuerySettings qs, IFilterMeta filterMeta,
			IConfigFilterService configFilterService, FilterApplicatorCollection apps, string queryFilter2Token,
			IEnumerable<string> otherFilterTerms = null) {
			// Null or empty tokens are returned as they are, skipping both replacement steps.
			if (string.IsNullOrEmpty(queryFilter2Token)) {
				return queryFilter2Token;
			}
			// Tracked-epics expansion must run first, since its output can contain the
			// more-filters marker.
			queryFilter2Token = ReplaceTrackedEpicsPlaceholders(queryFilter2Token, otherFilterTerms);
			return ReplaceMoreFiltersPlaceholder(queryFilter2Token, q, qs, filterMeta, configFilterService, apps);
		}

		private static string ReplaceTrackedEpicsPlaceholders(string filterToken, IEnumerable<string> otherFilterTerms) {
			// Only an exact match counts; a placeholder embedded in a longer token is left
			// untouched.
			if (filterToken.Equals(TRACKED_EPICS_FILTER_TOKEN_REPLACE)) {
				return ResolveTrackedEpicsFilter(otherFilterTerms);
			}

			if (filterToken.Equals(TRACKED_EPICS_ALTERNATE_FILTER_TOKEN_REPLACE)) {
				return ResolveTrackedEpicsFilter(otherFilterTerms, true);
			}

			return filterToken;
		}

		private static string ReplaceMoreFiltersPlaceholder(string filterToken,
			IQuery2 q,
			IQuerySettings qs,
			IFilterMeta filterMeta,
			IConfigFilterService configFilterService,
			FilterApplicatorCollection apps) {
			if (!filterToken.Contains(MORE_FILTER_TOKEN_REPLACE)) {
				return filterToken;
			}

			string moreFilters = BuildMoreFiltersToken(q, qs, filterMeta, configFilterService, apps);
			// Every occurrence of the marker is replaced with a leading semicolon plus the tokens,
			// or removed. For example, "Scope=$Scope${GADGETS_MORE_FILTERS}" with "Status=$S"
			// becomes "Scope=$Scope;Status=$S".
			string appendedMoreFilters = string.IsNullOrEmpty(moreFilters) ? string.Empty : ";" + moreFilters;

			return filterToken.Replace(MORE_FILTER_TOKEN_REPLACE, appendedMoreFilters);
		}

		private static string BuildMoreFiltersToken(IQuery2 q,
			IQuerySettings qs,
			IFilterMeta filterMeta,
			IConfigFilterService configFilterService,
			FilterApplicatorCollection apps) {
			// The config service token comes first, then one token per DefaultApplicator whose
			// modifier is a QueryFilter. Empty tokens are dropped, so no ";;" appears.
			string configToken = configFilterService.GenerateToken(filterMeta.Context, qs, q);

			IEnumerable<string> appTokens = apps
				.OfType<DefaultApplicator>()
				.Where(app => app.Modifier is Filters.Modifiers.QueryFilter)
				.Select((app) => new MoreFilterTokenGenerator {
					Applicator = app,
					QueryFilter = (Filters.Modifiers.QueryFilter)app.Modifier
				}.GenerateToken(q))
				.Where(token => !string.IsNullOrEmpty(token));

			return string.Join(";", new[] { configToken }.Concat(appTokens).Where(t => !string.IsNullOrEmpty(t)));
		}

		internal static FilterApplicatorCollection QueryFilterApplicators(IQuerySettings qs) {
			return QueryFilterApplicators(qs, Global.FilterMeta);
		}

		/// <summary>
		/// Keys are gathered in this order: comma-split MultiApplicators (not trimmed),
		/// FilterApplicators, then CompanyFilterApplicators. Duplicates are kept, and applicators
		/// reporting IsValid false are dropped.
		/// </summary>
		private static FilterApplicatorCollection QueryFilterApplicators(IQuerySettings qs, IFilterMeta filterMeta) {
			List<string> apps = new List<string>();

			string multiApplicators = qs.MultiApplicators;
			if (!string.IsNullOrEmpty(multiApplicators)) {
				string[] appArr = multiApplicators.Split(new[] { ',' });
				foreach (string applicator in appArr) {
					apps.Add(applicator);
				}
			}

			foreach (string applicator in qs.FilterApplicators) {
				apps.Add(applicator);
			}

			foreach (string applicator in qs.CompanyFilterApplicators) {
				apps.Add(applicator);
			}

			FilterApplicatorCollection coll = new FilterApplicatorCollection();
			foreach (string applicator in apps) {
				IFilterApplicator app = filterMeta.GetFilterApplicator(applicator);
				if (app.IsValid) {
					coll.Add(app);
				}
			}

			return coll;
		}

		public static FilterItemCollection EnsureAllCustomAndMoreApplicators(IQuerySettings qs) {
			return EnsureAllCustomAndMoreApplicators(qs, QueryAssetType(qs, Global.MetaModel));
		}

		/// <summary>
		/// Every custom-relation and more attribute of the types gets an item; the filter accepts
		/// all.
		/// </summary>
		public static FilterItemCollection EnsureAllCustomAndMoreApplicators(IQuerySettings qs, IAssetType type) {
			return EnsureApplicators(qs, type, types => AttributeSelection.Merge(
				Helper.GetCustomRelationAttributes(types),
				Helper.GetMoreAttributes(types)),
				(def, types) => true);
		}

		public static FilterItemCollection EnsureVisibleCustomAndMoreApplicators(IQuerySettings qs) {
			return EnsureVisibleCustomAndMoreApplicators(qs, QueryAssetType(qs, Global.MetaModel));
		}

		/// <summary>
		/// Same candidates as the all-attributes variant, but kept only when visible in the current
		/// scope context's ambit.
		/// </summary>
		public static FilterItemCollection EnsureVisibleCustomAndMoreApplicators(IQuerySettings qs, IAssetType type) {
			IContextManager contextManager = Locator.Resolve<IContextManager>();
			IVisibilityManager visibilityManager = Locator.Resolve<IVisibilityManager>();
			Ambit ambit = new MultiScopeAmbit(contextManager.ScopeContext);

			return EnsureApplicators(qs, type, types => AttributeSelection.Merge(
				Helper.GetCustomRelationAttributes(types),
				Helper.GetMoreAttributes(types)),
				(def, types) => IsVisible(visibilityManager, ambit, def, types));
		}

		/// <summary>
		/// Mutates qs: it may set FindResolverKey and append newly created applicator keys to
		/// CompanyFilterApplicators, so later QueryFilterApplicators calls include them.
		/// </summary>
		private static FilterItemCollection EnsureApplicators(IQuerySettings qs, IAssetType type,
			Func<AssetTypeSelection, AttributeSelection> attrSelectionFromTypes,
			Func<IAttributeDefinition, IEnumerable<IAssetType>, bool> filter) {
			FilterItemCollection filterItems = new FilterItemCollection();
			AssetTypeSelection types = GetTypesForApplicators(qs, type);
			FilterApplicatorCollection filters = QueryFilterApplicators(qs);

			AttributeSelection attrSel = attrSelectionFromTypes(types);

			IFilterManager manager = Locator.Resolve<IFilterManager>();
			string findKey;
			if (qs.FindFieldsToken != null && manager.GetFindKey(qs.ProfilePath, out findKey)) {
				qs.FindResolverKey = findKey;
			}

			foreach (IAttributeDefinition attr in attrSel.Where(def => filter(def, types))) {
				string applicator;
				// A filter item is added for each passing attribute, whether or not its key was
				// newly created.
				bool added = manager.GetCustomKey(qs.ProfilePath, attr, filters, out applicator);
				filterItems.Add(Global.FilterMeta.GetFilterItem(applicator, attr.Token));

				if (added && !filters.Contains(applicator)) {
					qs.CompanyFilterApplicators.Add(applicator);
				}
			}

			return filterItems;
		}

		/// <summary>
		/// Without an explicit selection, all concrete types of the query type are used. An
		/// explicit selection is reduced to concrete types, and must be a subset of those or an
		/// exception naming the profile path is thrown.
		/// </summary>
		private static AssetTypeSelection GetTypesForApplicators(IQuerySettings qs, IAssetType type) {
			if (string.IsNullOrEmpty(qs.FilterAssetTypeSelection)) {
				return new AssetTypeSelection(type.ConcreteAssetTypes);
			}

			AssetTypeSelection selection = new AssetTypeSelection(qs.FilterAssetTypeSelection, Global.MetaModel)
				.Concrete;

			if (!selection.All(t => type.ConcreteAssetTypes.Contains(t))) {
				throw new Exception("FilterAssetTypeSelection has AssetTypes not included in the query's types for " +
				                    qs.ProfilePath);
			}

			return selection;
		}

		/// <summary>
		/// True when any listed type deriving from the attribute's owner has that attribute, looked
		/// up by name, visible in the ambit and its related asset type visible to the visibility
		/// manager.
		/// </summary>
		public static bool IsVisible(IVisibilityManager visibilityManager, Ambit ambit, IAttributeDefinition def,
			IEnumerable<IAssetType> types) {
			return types
				.Where(type => type.Is(def.AssetType))
				.Select(type => type.GetAttributeDefinition(def.Name))
				.Any(
					definition =>
						definition.IsVisible(ambit) &&
						visibilityManager.IsVisible(definition.RelatedAssetType)
				);
		}

		/// <summary>
		/// The asset type token wins. Otherwise the relation token's related asset type is used,
		/// and with neither an ApplicationException is thrown.
		/// </summary>
		public static IAssetType QueryAssetType(IQuerySettings qs, INameResolver resolver) {
			string assetTypeToken = qs.AssetTypeToken;
			if (assetTypeToken != null) {
				return (IAssetType)resolver.ResolveName(assetTypeToken);
			}

			string relationToken = qs.RelationToken;
			if (relationToken != null) {
				return ((IAttributeDefinition)resolver.ResolveName(relationToken)).RelatedAssetType;
			}
			throw new ApplicationException("Cannot determine Query Asset Type: " + qs.ProfilePath);
		}

		public static ColumnSelection ColumnSelection(string columnSelectionToken) {
			ColumnSelection colSel = new ColumnSelection();
			if (columnSelectionToken != null) {
				colSel.FromToken(columnSelectionToken);
			}
			return colSel;
		}

		/// <summary>
		/// Unlike QueryFilterApplicators, this reads only FilterApplicators, ignoring multi and
		/// company keys, and resolves IFilterMeta from the locator rather than Global.FilterMeta.
		/// </summary>
		public static FilterApplicatorCollection GetFilterApplicators(IQuerySettings qs) {
			IFilterMeta filterMeta = Locator.Resolve<IFilterMeta>();
			List<string> apps = new List<string>();
			foreach (string applicator in qs.FilterApplicators) {
				apps.Add(applicator);
			}

			FilterApplicatorCollection coll = new FilterApplicatorCollection();
			foreach (string applicator in apps) {
				IFilterApplicator app = filterMeta.GetFilterApplicator(applicator);
				if (app.IsValid) {
					coll.Add(app);
				}
			}

			return coll;
		}

		/// <summary>
		/// Pairs an applicator with its QueryFilter modifier, so the token is generated with that
		/// applicator's resolver.
		/// </summary>
		private class MoreFilterTokenGenerator {
			public DefaultApplicator Applicator { get; set; }
			public Filters.Modifiers.QueryFilter QueryFilter { get; set; }

			public string GenerateToken(IQuery2 query) {
				return QueryFilter.GenerateToken(query, Applicator.Resolver);
			}
		}

		public QuerySettingsBuilder(IFilterMeta filterMeta) {
			FilterMeta = filterMeta;
		}

		/// <summary>
		/// Read only by BuildQuery_; the static methods use Global.FilterMeta.
		/// </summary>
		public IFilterMeta FilterMeta { get; private set; }

		/// <summary>
		/// Always uses FullQuery with no parent query and the raw ColumnSelectionToken. Subqueries
		/// built during configuration still go through the static BuildQuery and so use
		/// Global.FilterMeta.
		/// </summary>
		public IQuery2 BuildQuery_(IQuerySettings qs, string attseltoken) {
			if(attseltoken == null) {
				attseltoken = qs.ColumnSelectionToken;
			}

			IQuery2 q = CreateBaseQuery(qs, null);

			if (q == null) {
				return null;
			}

			return ConfigureQuery(qs, Reason.FullQuery, new AttributeSelection(attseltoken, Global.MetaModel), q, FilterMeta);
		}
	}
}
