/*
 * Builds the parts of the filter system (resolvers, items, renderers, modifiers and applicators)
 * from the current user's "FilterManager" profile, and writes new profile entries so that dynamic
 * and per-grid custom filters can be built the same way later. Each lookup tries the built-in
 * managers first and then falls back to reflection: a part's profile node names a "Meta/..."
 * entry, and that entry holds a type name that is instantiated and given its dependencies. When
 * any step fails, a do-nothing Null object is returned instead. FilterMetaContext stores named
 * resolver instances in the user's entity space, and the extensions search nested applicators by
 * name.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Filters.Resolvers;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;
using DefaultItem = ElviRa.Web.Filters.Items.DefaultItem;

namespace ElviRa.Web.Filters
{
	/// <summary>
	/// UserEntitySpace must be set before Get, New or Delete is called, because all three read the
	/// stored space.
	/// </summary>
	public class FilterMetaContext : INeedUserEntitySpace
	{
		private readonly UIMeta.IFilterResolverContainer _instance;
		private readonly IResolverKeyGenerator _keyGenerator;
		private IEntitySpace _userSpace;

		public FilterMetaContext(UIMeta.IFilterResolverContainer instance, IResolverKeyGenerator keyGenerator)
		{
			_instance = instance;
			_keyGenerator = keyGenerator;
		}

		public IEntitySpace UserEntitySpace
		{
			set { _userSpace = value; }
		}

		/// <summary>
		/// Returns null when no entity exists under the generated key, so callers can tell a
		/// missing resolver apart from an existing one.
		/// </summary>
		public UIMeta.FilterResolverInstance Get(string name)
		{
			var key = _keyGenerator.ToKey(name);
			return _userSpace.Exists<UIMeta.FilterResolverInstance>(key)
				? _userSpace.Get<UIMeta.FilterResolverInstance>(key)
				: null;
		}

		/// <summary>
		/// The new entity is stored under the generated key and also added to the container's
		/// Resolvers, so a later Get by the same name finds it.
		/// </summary>
		public UIMeta.FilterResolverInstance New(string name)
		{
			var filter = _userSpace.New<UIMeta.FilterResolverInstance>(_keyGenerator.ToKey(name));
			filter.Name = name;
			_instance.Resolvers.Add(filter);
			return filter;
		}

		/// <summary>
		/// Removes the resolver from the container before deleting its stored entity by ID.
		/// </summary>
		public void Delete(UIMeta.FilterResolverInstance filter)
		{
			_instance.Resolvers.Remove(filter);
			_userSpace.Delete(filter.ID);
		}
	}

	public class FilterItemCollection : List<IFilterItem>
	{
		public FilterItemCollection() { }

		/// <summary>
		/// Splits the token on commas and asks the retriever for each piece in order, so "a,b"
		/// yields two items. A null or empty token leaves the list empty, and an empty segment such
		/// as the middle of "a,,b" is still passed to the retriever as "".
		/// </summary>
		internal FilterItemCollection(string token, IFilterItemRetriever retriever)
		{
			if (string.IsNullOrEmpty(token)) {
				return;
			}

			var itemtokens = token.Split(',');
			foreach (var itemtoken in itemtokens) {
				Add(retriever.GetFilterItem(itemtoken));
			}
		}
	}

	/// <summary>
	/// Enumerates the applicators in the order they were added.
	/// </summary>
	public class FilterApplicatorCollection : IEnumerable<IFilterApplicator>
	{
		public void Add(IFilterApplicator col)
		{
			_applicators.Add(col);
		}

		IEnumerator<IFilterApplicator> IEnumerable<IFilterApplicator>.GetEnumerator()
		{
			return _applicators.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _applicators.GetEnumerator();
		}

		private readonly List<IFilterApplicator> _applicators = new List<IFilterApplicator>();
	}

	public class FilterManager : IFilterManager, IFilterApplicatorRetriever, IQueryModifierRetriever, IFilterItemRetriever, IFilterMeta
	{
		/// <summary>
		/// Marker value meaning "no filter". Modifiers skip a filter whose loaded value equals it,
		/// and custom filters are created with it as their starting value.
		/// </summary>
		public const string NoFilter = "-";

		private readonly IResolverKeyGenerator _keyGenerator;

		/// <summary>
		/// The key generator decides the Context. The public constructor uses a no-op generator,
		/// and WithContext creates an instance with a context-scoped generator.
		/// </summary>
		private FilterManager(IResolverKeyGenerator keyGenerator)
		{
			_keyGenerator = keyGenerator;
		}

		public FilterManager() : this(new NoopKeyGenerator()) { }

		public IResolverKeyGenerator ResolverKeyGenerator
		{
			get { return _keyGenerator; }
		}

		public IContextManager ContextManager
		{
			get { return Locator.Resolve<IContextManager>(); }
		}

		/// <summary>
		/// Read again on every access from the current user's profile, so each generated entry is
		/// stored per user.
		/// </summary>
		private IProfile Config
		{
			get { return Global.CurrentUserProfile["FilterManager"]; }
		}

		/// <summary>
		/// Treats the name as a path under "Meta/". For example, after GenerateApplicator and
		/// GenerateMeta have run for key K, the value "Applicator/K" reads "Meta/Applicator/K",
		/// which holds a type name.
		/// </summary>
		private string ResolveClassName(string name)
		{
			var className = default(string);
			if (!string.IsNullOrEmpty(name)) {
				className = Config["Meta/" + name].Value;
			}

			return className;
		}

		/// <summary>
		/// Follows thingPath to a Meta type name and loads it with Type.GetType without throwing.
		/// It then instantiates the type with the arguments (profile node, name, this manager), so
		/// the type needs a matching constructor. If no name is found, the type is unknown, or the
		/// instance is not a T, it returns def; otherwise it injects the instance's dependencies.
		/// </summary>
		private T CreateThingy<T>(string thingPath, string name, string typename, T def)
			where T : class
		{
			var profile = Config[thingPath];
			var classname = ResolveClassName(profile.Value);
			if (string.IsNullOrEmpty(classname)) {
				return def;
			}

			var type = Type.GetType(classname, throwOnError: false);
			if (type == null) {
				return def;
			}

			var thingy = Activator.CreateInstance(type, profile, name, this) as T;
			if (thingy == null) {
				return def;
			}

			UIFactory.Default.InjectDependencies(thingy);
			return thingy;
		}

		/// <summary>
		/// Built-in resolvers take precedence, and the profile-driven custom resolver is used only
		/// when the resolver manager returns null.
		/// </summary>
		public IFilterResolver GetResolver(string name)
		{
			return Util.Filters.ResolverManager.CreateResolver(name, this) ?? CreateCustomFieldResolver(name);
		}

		public IFilterResolver TryGetResolver(string name)
		{
			return GetResolver(name);
		}

		private IFilterResolver CreateCustomFieldResolver(string name)
		{
			return CreateThingy("Resolvers/" + name, name, "FilterResolver", NullFilterResolver.Null);
		}

		public IFilterItem GetFilterItem(string name)
		{
			return GetFilterItem(name, null);
		}

		/// <summary>
		/// When no built-in item exists, a DefaultItem is assembled from the "Items/" node, and def
		/// is passed on as that item's default value.
		/// </summary>
		public IFilterItem GetFilterItem(string name, string def)
		{
			return Util.Filters.FilterItemManager.CreateFilterItem(name, this) ?? CreateCustomFilterItem(name, Config["Items/" + name], def);
		}

		private IFilterItem CreateCustomFilterItem(string name, IProfile profile, string def)
		{
			// The item node's Resolver and Renderer children name further profile entries, which
			// are resolved in turn.
			var resolver = GetResolver(profile["Resolver"].Value);
			var renderer = GetCustomMoreFilterRenderer(profile["Renderer"].Value);
			return new DefaultItem(name, resolver, renderer, def);
		}

		private IFilterRenderer GetCustomMoreFilterRenderer(string name)
		{
			return CreateThingy("Renderers/" + name, name, "FilterRenderer", NullFilterRenderer.Null);
		}

		public IFilterModifier GetModifier(string name)
		{
			return CreateCustomModifier(name);
		}

		private IFilterModifier CreateCustomModifier(string name)
		{
			return CreateThingy("Modifiers/" + name, name, "FilterModifier", NullFilterModifier.Null);
		}

		public IFilterApplicator GetFilterApplicator(string name)
		{
			return Util.Filters.ApplicatorManager.CreateApplicator(name, this) ?? CreateFilterApplicator(name);
		}

		/// <summary>
		/// Applicators are returned directly as query modifiers.
		/// </summary>
		public IQueryModifier GetQueryModifier(string name)
		{
			return GetFilterApplicator(name);
		}

		private IFilterApplicator CreateFilterApplicator(string name)
		{
			return CreateThingy<IFilterApplicator>("Applicators/" + name, name, "FilterApplicator", NullFilterApplicator.Null);
		}

		/// <summary>
		/// The key is derived from the term's text with every character except ASCII letters and
		/// digits removed, so the same term always maps to the same entries and repeated calls
		/// overwrite them. Term values are joined with commas as the resolver's starting value, or
		/// "" when there are none. The returned key can then be passed to GetFilterApplicator.
		/// </summary>
		public string GetDynamicApplicator(ElviRa.QueryFilter.Term term)
		{
			var key = "Dynamic/" + Helper.CleanStringToAsciiAlphNum(term.ToString());
			GenerateMeta(key);
			GenerateApplicator(key);
			GenerateDynamicResolver(key, (term.Values == null ? null : term.Values.Join(",")) ?? string.Empty);
			GenerateModifier(key, term);
			return key;
		}

		/// <summary>
		/// Writes a Meta entry only for each type that is not null, so a caller can add some parts
		/// without touching the others. The renderer uses the path "Meta/Render/", which matches
		/// the "Render/" values written by GenerateRenderer.
		/// </summary>
		private void GenerateMeta(string key, Type applicator, Type modifier, Type resolver, Type item, Type renderer)
		{
			if (applicator != null) {
				Config["Meta/Applicator/" + key].Value = PartiallyQualifiedTypeName(applicator);
			}

			if (resolver != null) {
				Config["Meta/Resolver/" + key].Value = PartiallyQualifiedTypeName(resolver);
			}

			if (modifier != null) {
				Config["Meta/Modifier/" + key].Value = PartiallyQualifiedTypeName(modifier);
			}

			if (item != null) {
				Config["Meta/Item/" + key].Value = PartiallyQualifiedTypeName(item);
			}

			if (renderer != null) {
				Config["Meta/Render/" + key].Value = PartiallyQualifiedTypeName(renderer);
			}
		}

		/// <summary>
		/// Produces "Namespace.Type,AssemblyName" without version details, a form Type.GetType can
		/// load back in CreateThingy.
		/// </summary>
		private static string PartiallyQualifiedTypeName(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}

		private void GenerateMeta(string key)
		{
			GenerateMeta(key, typeof(DefaultApplicator), typeof(Modifiers.QueryFilter), typeof(ProfileValue), null, null);
		}

		/// <summary>
		/// The applicator node's Resolver and Modifier children both point at the same key, so all
		/// three parts share one set of entries.
		/// </summary>
		private void GenerateApplicator(string key)
		{
			var profile = Config["Applicators/" + key];
			profile.Value = "Applicator/" + key;
			profile["Resolver"].Value = key;
			profile["Modifier"].Value = key;
		}

		private bool HasApplicator(string key)
		{
			return string.IsNullOrEmpty(Config["Applicators/" + key].Value) == false;
		}

		private bool HasDynamicResolver(string key)
		{
			return string.IsNullOrEmpty(Config["Resolvers/" + key].Value) == false;
		}

		private void GenerateDynamicResolver(string key, string value)
		{
			var profile = Config["Resolvers/" + key];
			profile.Value = "Resolver/" + key;
			profile["DefaultValue"].Value = value;
			profile["Value"].Value = value;
		}

		/// <summary>
		/// Maps the term to an action as follows: no values with positive polarity gives Exists, no
		/// values with negative polarity gives NotExists, values with negative polarity gives
		/// Exclude, and values with positive polarity stays Include. The action is stored by its
		/// enum member name.
		/// </summary>
		private void GenerateModifier(string key, ElviRa.QueryFilter.Term term)
		{
			var profile = Config["Modifiers/" + key];
			profile.Value = "Modifier/" + key;
			profile["AttributeDefinition"].Value = term.Definition.Token;

			var action = BaseModifier.ActionType.Include;

			if (term.Values == null) {
				if (term.Polarity) {
					action = BaseModifier.ActionType.Exists;
				}
				else {
					action = BaseModifier.ActionType.NotExists;
				}
			}
			else if (!term.Polarity) {
				action = BaseModifier.ActionType.Exclude;
			}

			profile["Action"].Value = action.ToString();
		}

		private void GenerateItem(string key, string resolver)
		{
			var profile = Config["Items/" + key];
			profile.Value = "Item/" + key;
			profile["Resolver"].Value = resolver ?? key;
			profile["Renderer"].Value = key;
		}

		private void GenerateRenderer(IAttributeDefinition attribdef, string key)
		{
			var profile = Config["Renderers/" + key];
			profile.Value = "Render/" + key;
			profile["Definition"].Value = attribdef.Token;
			profile["Label"].Value = attribdef.DisplayName;
		}

		/// <summary>
		/// The key combines the cleaned grid key with the cleaned attribute token. Returns true
		/// when an applicator exists under the key; returns false when only an item and renderer
		/// were written that reuse another applicator's resolver.
		/// </summary>
		public bool GetCustomKey(string gridkey, IAttributeDefinition attribdef, IEnumerable<IFilterApplicator> apps, out string key)
		{
			key = "Custom/" + Helper.CleanStringToAsciiAlphNum(gridkey) + "/" + Helper.CleanCustomAttributeName(attribdef.Token);
			// A renderer value of "Render/"+key shows this key was generated before. It is reused
			// only if its applicator still has a valid resolver; otherwise that applicator is
			// dropped from the candidates so it cannot supply its own resolver below.
			if (Config["Renderers/" + key].Value == "Render/" + key) {
				if (HasApplicator(key) && ApplicatorHasValidResolver(key)) {
					return true;
				}

				var invalidKey = key;
				apps = apps.Where(item => item.Name != invalidKey).ToList();
			}

			var resolver = default(string);
			var term = new QueryFilter.Term(attribdef, true);
			// The first valid applicator that accepts a positive term on this attribute lends its
			// resolver key to the new item.
			foreach (var item in apps)
				if (item.IsValid && item.CanApplyTerm(term)) {
					resolver = item.GetResolverKey(term);
					break;
				}

			if (!string.IsNullOrEmpty(resolver)) {
				GenerateMeta(key, null, null, null, typeof(DefaultItem), typeof(CustomMoreFilter));
				GenerateItem(key, resolver);
				GenerateRenderer(attribdef, key);
				return false;
			}

			// When no applicator matches, a full set of entries is generated with NoFilter as the
			// starting value. A null Context selects the profile-backed resolver type, and a
			// non-null Context selects the config-backed one.
			GenerateMeta(key, typeof(DefaultApplicator), typeof(Modifiers.QueryFilter),
				Context == null ? typeof(ProfileValue) : typeof(ConfigValueResolver), typeof(DefaultItem), typeof(CustomMoreFilter));
			GenerateApplicator(key);
			GenerateDynamicResolver(key, NoFilter);
			GenerateModifier(key, term);
			GenerateItem(key, null);
			GenerateRenderer(attribdef, key);
			return true;
		}

		/// <summary>
		/// A resolver is valid when it names the key itself (the self-generated case) or when
		/// "Meta/"+value yields a class name.
		/// </summary>
		private bool ApplicatorHasValidResolver(string key)
		{
			var resolver = Config["Applicators/" + key + "/Resolver"].Value;
			return key == resolver || !string.IsNullOrEmpty(ResolveClassName(resolver));
		}

		public bool GetFindKey(string gridkey, out string key)
		{
			// The lambda postpones choosing the resolver type until entries actually need to be
			// generated.
			Func<Type> resolverType = () => Context == null ? typeof(FindProfileResolver) : typeof(FindConfigResolver);
			return GetCustomKey(gridkey, "FindValue", resolverType, string.Empty, out key);
		}

		public bool GetSelectedMyFilterKey(string gridkey, out string key)
		{
			Func<Type> resolverType = () => Context == null ? typeof(PendingProfileValueResolver) : typeof(PendingConfigValueResolver);
			return GetCustomKey(gridkey, "SelectedMyFilter", resolverType, null, out key);
		}

		/// <summary>
		/// Returns false and leaves existing entries untouched when a resolver already exists under
		/// the key. Otherwise it writes the resolver-only entries with defaultValue and returns
		/// true.
		/// </summary>
		private bool GetCustomKey(string path, string name, Func<Type> resolverType, string defaultValue, out string key)
		{
			key = "Custom/" + Helper.CleanStringToAsciiAlphNum(path) + "/" + name;
			if (HasDynamicResolver(key)) {
				return false;
			}

			GenerateMeta(key, null, null, resolverType(), null, null);
			GenerateDynamicResolver(key, defaultValue);
			return true;
		}

		/// <summary>
		/// A null context returns this same instance, which keeps the current key generator.
		/// </summary>
		public IFilterMeta WithContext(string context)
		{
			return context != null ? new FilterManager(new ContextKeyGenerator(context)) : this;
		}

		public string Context
		{
			get { return _keyGenerator.Context; }
		}
	}

	public static class FilterApplicatorExtensions
	{
		/// <summary>
		/// Searches recursively: the applicator matches by name, or, if it is itself a collection
		/// of applicators, any nested applicator matches.
		/// </summary>
		public static bool IsOrContains(this IFilterApplicator app, string name)
		{
			return app.Name == name || (app as IEnumerable<IFilterApplicator>).Contains(name);
		}

		public static bool Contains(this IEnumerable<IFilterApplicator> apps, string name)
		{
			// Returns false for a null sequence, which also ends the recursion for applicators
			// that are not collections.
			return apps != null && apps.Any(app => app.IsOrContains(name));
		}
	}

	/// <summary>
	/// Do-nothing default returned by CreateThingy: it never saves, never changes the query and
	/// accepts no term. It is obtained only through Null, since its constructor is private.
	/// </summary>
	public class NullFilterModifier : IFilterModifier
	{
		private NullFilterModifier() { }

		public bool TryToSave(ElviRa.QueryFilter.Term term, IFilterValueSaver saver)
		{
			return false;
		}

		public void ModifyQuery(IQuery2 query, IFilterValueLoader loader) { }

		public bool CanApplyTerm(ElviRa.QueryFilter.Term term)
		{
			return false;
		}

		public Util.Filters.FilterInitialValuesProvider ProvideInitialValues(Settings.IQuerySettings query, IFilterValueLoader loader, string attributeDefToken)
		{
			return Util.Filters.FilterInitialValuesProvider.Empty;
		}

		public bool ProvidesContextValues()
		{
			return false;
		}

		public bool IsValid
		{
			get { return true; }
		}

		public bool MutateContext
		{
			get { return false; }
		}

		public static IFilterModifier Null = new NullFilterModifier();
	}

	/// <summary>
	/// Default renderer that creates no control and whose properties are all null or false.
	/// </summary>
	public class NullFilterRenderer : IFilterRenderer
	{
		public string Name
		{
			get { return null; }
		}

		public string Label
		{
			get { return null; }
		}

		public IQuery2 Query
		{
			get { return null; }
		}

		public IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode)
		{
			return null;
		}

		public bool HasAction
		{
			get { return false; }
		}

		public bool HasQuickLookupAction
		{
			get { return false; }
		}

		public bool DisplayDefault
		{
			get { return false; }
		}

		public static IFilterRenderer Null = new NullFilterRenderer();
	}

	/// <summary>
	/// Default resolver that loads null for every value, ignores saves and resets, and never
	/// reports changes or pending values.
	/// </summary>
	public class NullFilterResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver
	{
		public string Name
		{
			get { return null; }
		}

		public bool IsRemovable
		{
			get { return true; }
		}

		public string LoadValue()
		{
			return null;
		}

		public string LoadValue(IDictionary pendingvalues)
		{
			return null;
		}

		public string LoadDefaultValue()
		{
			return null;
		}

		public string LoadCurrentValue()
		{
			return null;
		}

		public void SaveValue(string value) { }

		public void ResetValue() { }

		public bool HasChanged()
		{
			return false;
		}

		public bool HasPending()
		{
			return false;
		}

		public static IFilterResolver Null = new NullFilterResolver();
	}
}
