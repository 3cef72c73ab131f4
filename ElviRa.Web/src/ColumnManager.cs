/*
 * Builds and maintains the set of grid columns described by a profile tree. The constructor fills
 * three indexes: column objects by name, columns by asset type, and named lists. Custom columns
 * can be created, edited and deleted at run time, and each change is written back to the
 * "CustomColumns" profile and to "en" localization overrides. Creating or deleting a custom column
 * unloads the app domain, so the web application restarts and rebuilds its column state from the
 * profile. A handler on the AttributeDefinition.Delete operation removes a deleted attribute from
 * every custom column that selects it. The nested Column, ProfileColumn and CustomProfileColumn
 * classes read each column's settings from its own profile node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Web;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Predicates;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Localization;

namespace ElviRa.Web {
	/// <summary>
	/// A single column object can sit in all three indexes at once, so any change to a custom
	/// column has to keep the name index, the asset-type index and its profile node consistent.
	/// </summary>
	public class ColumnManager : IColumnManager {

		public enum JustifyOption {
			Left,
			Right,
			Center
		}

		/// <summary>
		/// Maps each asset type to the columns shown for it. A custom column is listed under every
		/// asset type it covers.
		/// </summary>
		private readonly HashedList<IAssetType, IColumnManagerColumn> _columnsByAssetType;
		/// <summary>
		/// Maps column name to column. Writes and enumeration lock on this table, while GetColumn
		/// reads it without the lock.
		/// </summary>
		private readonly Hashtable _columns;
		/// <summary>
		/// Named lists hold column references resolved when they are loaded, so a column registered
		/// later never appears in a list.
		/// </summary>
		private readonly IDictionary<string,IList<IColumnManagerColumn>> _namedLists; 

		/// <summary>
		/// Each child node of this profile is one custom column, addressed by that column's
		/// ProfilePath.
		/// </summary>
		private readonly IProfile _customColumnsProfile;
		private readonly ILocalizationOverrideService _localizationOverrideService;
		private readonly IMetaModel _meta;

		public ColumnManager(ColumnManagerProfile config, IMetaModel meta, ILocalizationOverrideService localizationOverrideService) {
			_columnsByAssetType = new HashedList<IAssetType,IColumnManagerColumn>();
			_columns = new Hashtable();
			_namedLists = new Dictionary<string, IList<IColumnManagerColumn>>();

			_customColumnsProfile = config["CustomColumns"];
			_localizationOverrideService = localizationOverrideService;
			_meta = meta;
			
			// LoadNamedLists runs last because CreateColumnList resolves names only through
			// GetColumn and never creates a column.
			Initialize(config, meta);
		}

		private void Initialize(IProfile config, IMetaModel meta) {
			LoadIndexes(config["Index"], config["Columns"], meta);
			LoadCustomColumns(meta);
			LoadNamedLists(config["Lists"]);

			// This handler stops custom columns from continuing to select an attribute definition
			// after that definition is deleted.
			meta.GetOperation("AttributeDefinition.Delete").Executed += AttributeDefinitionDeleted;
		}

		/// <summary>
		/// The cast fails for any column that does not derive from Column. Unloading the app domain
		/// restarts the web application, which then rebuilds all indexes from the updated profile.
		/// </summary>
		public void DeleteCustomColumn(IColumnManagerColumn column) {
			DeleteCustomColumn((Column)column);
            HttpRuntime.UnloadAppDomain();		    
		}

		public void RemoveNonCannedAttribute(IColumnManagerColumn column, IAttributeDefinition def) {
            RemoveNonCannedAttributeFromColumn((CustomProfileColumn)column, def);
		}

		/// <summary>
		/// A custom column that is not a CustomProfileColumn passes the check, but nothing is
		/// removed for it.
		/// </summary>
		private void DeleteCustomColumn(Column column) {
			if(!column.IsCustom) {
				throw new Exception("Cannot delete non-custom column.");
			}

			var cpc = column as CustomProfileColumn;
			if(cpc != null)
				DeleteCustomProfileColumn(cpc);
		}

	    /// <summary>
	    /// The column leaves both in-memory indexes before its profile node is cleared. Clearing
	    /// the node nulls its value, and LoadCustomColumns skips nodes with a null value. The
	    /// heading's localization override is deleted last.
	    /// </summary>
	    private void DeleteCustomProfileColumn(CustomProfileColumn cpc) {
			foreach(IAssetType at in cpc.AssetTypes)
				_columnsByAssetType.Remove(at, cpc);

			RemoveColumn(cpc);

			var p = _customColumnsProfile[cpc.ProfilePath];
			cpc.Delete(p);

			OnCustomColumnDeleted(cpc);
		}

		/// <summary>
		/// ConsiderDeleted lets the query still read the deleted record's Name and its owning
		/// asset's name. The code assumes the query returns at least one asset.
		/// </summary>
		private void AttributeDefinitionDeleted(object sender, OperationExecutedEventArgs e) {
			var query = new Query2(e.Oid) { ConsiderDeleted = true };
			query.Select("Name");
			query.Select("Asset.Name");
			Asset deletedDefinition = Global.ServicesFrontEnd.Retrieve(query).Assets[0];
			string attributeName = deletedDefinition.GetAttributeValue("Name").ToString();
			string assetName = deletedDefinition.GetAttributeValue("Asset.Name").ToString();

			Locator.Resolve<ISchemeService>().ClearSchemesOrphanCustomFields(assetName, attributeName);

			// Rebuilds the "AssetName.AttributeName" token so the definition can be found in the
			// global meta model.
			IAttributeDefinition def = Global.MetaModel.GetAttributeDefinition(assetName + "." + attributeName);
			RemoveNonCannedAttribute(def);
		}

		private void RemoveNonCannedAttribute(IAttributeDefinition def) {
			var customColumnsToDelete = new List<CustomProfileColumn>();
			// Only the first term parsed from the definition's token is compared against each
			// column's selection.
			ColumnTerm columnTerm = new ColumnSelection(def.Token)[0];

			foreach(Column col in GetAllColumns()) {
				// Every custom column that selects the removed attribute is stripped of it, and a
				// column left with no selection is then deleted outright.
				if(col is CustomProfileColumn csColumn && csColumn.Selection.IndexOf(columnTerm) >= 0) {
					RemoveNonCannedAttributeFromColumn(csColumn, def);
					if(csColumn.Selection.Count == 0)
						customColumnsToDelete.Add(csColumn);
				}
			}

			// Columns emptied by the loop above are removed from both indexes and from the
			// profile. Their localization overrides for the attribute are removed afterwards.
			customColumnsToDelete.ForEach(DeleteCustomProfileColumn);

			OnCustomFieldDeleted(def);
		}

		private void OnCustomColumnDeleted(Column column) {
			// The key is the column's Heading, which for a custom column is "CustomColumn'" plus
			// its profile path. Only the "en" locale is touched.
			_localizationOverrideService.DeleteOverride("en", column.Heading);
		}

		private void OnCustomFieldDeleted(IAttributeDefinition def) {
			// Produces one key per concrete asset type, because each key combines the attribute
			// name with a concrete type token.
			IEnumerable<string> localizationKeys = def.AssetType.ConcreteAssetTypes
				.Select(concreteAssetType => _localizationOverrideService.GetLocalizationKeyFromAttributeDefinitionParts(def.Name, concreteAssetType.Token));

			_localizationOverrideService.DeleteOverrides("en", localizationKeys);
		}

		/// <summary>
		/// Steps in order: drop the column from the index under the definition's asset type, remove
		/// the term from its selection, remove the asset type from its AssetTypes, and persist both
		/// tokens. Clearing the cache last makes the grouped terms rebuild from the new selection.
		/// </summary>
		private void RemoveNonCannedAttributeFromColumn(CustomProfileColumn cpc, IAttributeDefinition def) {			
			_columnsByAssetType.Remove(def.AssetType, cpc);
			cpc.Selection.Remove(new ColumnSelection(def.Token)[0]);
			cpc.Remove(def.AssetType);
			IProfile p = _customColumnsProfile[cpc.ProfilePath];
			cpc.Update(p);
			cpc.ClearAssetTypeCache();

		}

		/// <summary>
		/// Each asset type in the meta model gets an index entry read from Index/&lt;type
		/// token&gt;. The entry's value is a comma-separated list of column names.
		/// </summary>
		private void LoadIndexes(IProfile indexProfile, IProfile columnsProfile, IMetaModel meta) {
			ICollection assettypes = meta.GetAllAssetTypes();
			foreach(IAssetType at in assettypes) {
				LoadIndex(indexProfile[at.Token], columnsProfile, at, meta);
			}
		}

		private void LoadIndex(IProfile assetColumnsProfile, IProfile columnsProfile, IAssetType assettype, IMetaModel meta) {
			string columnsToken = assetColumnsProfile.Value;
			IEnumerable<IColumnManagerColumn> tokenizedColumns = LoadColumns(columnsProfile, meta, columnsToken);
			_columnsByAssetType.ReplaceAll(assettype, tokenizedColumns);
		}

		/// <summary>
		/// A null or empty token yields no columns. The Select and Where are deferred, so
		/// GetOrCreateColumn runs only when the result is enumerated. Columns that fail validation
		/// are filtered out.
		/// </summary>
		private IEnumerable<IColumnManagerColumn> LoadColumns(IProfile columnsProfile, IMetaModel meta, string token) {
			if(string.IsNullOrEmpty(token)) 
				return EmptyEnumerable<IColumnManagerColumn>.Default;
			string[] columns = token.Split(',');
			return
				columns.Select(columnName => GetOrCreateColumn(columnName, columnsProfile, meta))
					.Where(column => column != null);
		}

		/// <summary>
		/// An existing column is reused by name, so "Name" listed for two asset types resolves to
		/// one shared object. A column that is otherwise built from Columns/&lt;name&gt; and found
		/// invalid is not registered, so it is rebuilt each time it is referenced.
		/// </summary>
		private IColumnManagerColumn GetOrCreateColumn(string columnName, IProfile columnsProfile, IMetaModel meta) {
			IColumnManagerColumn column = GetColumn(columnName);
			if(column == null) {
				IProfile p = columnsProfile[columnName];
				column = new ProfileColumn(p, meta);
				if(!column.IsValid) return null;
				AddColumn(column);
			}
			return column;
		}

		/// <summary>
		/// A null value marks a node whose custom column was deleted. Invalid columns are skipped
		/// without being registered.
		/// </summary>
		private void LoadCustomColumns(IMetaModel meta) {
			foreach(IProfile p in new EnumeratedProfile(_customColumnsProfile)) {
				if(p.Value == null) continue;
				var cpc = new CustomProfileColumn(p, meta);
				if(!cpc.IsValid) continue;
				AddColumn(cpc);
				foreach(IAssetType at in cpc.AssetTypes)
					_columnsByAssetType.Add(at, cpc);
			}
		}
		
		/// <summary>
		/// Invalid columns are never registered. A valid column replaces any existing entry with
		/// the same name.
		/// </summary>
		private void AddColumn(IColumnManagerColumn column) {
			if(column.IsValid) {
				lock(_columns) {
					_columns[column.Name] = column;
				}
			}
		}

		private void LoadNamedLists(IProfile namedListsProfile) {

			// Each child's name is the list name, and its value is a comma-separated list of
			// column names.
			var children = new ChildEnumeratingProfile(namedListsProfile);

			foreach(IProfile list in children)
				_namedLists[list.Name] = CreateColumnList(list.Value);
		}

		/// <summary>
		/// Column order is kept. Names with no registered column are silently skipped, and a null
		/// or empty string returns an empty list.
		/// </summary>
		public IList<IColumnManagerColumn> CreateColumnList(string columns) {
			IList<IColumnManagerColumn> list = new List<IColumnManagerColumn>();
			if(string.IsNullOrEmpty(columns))
				return list;

			string[] tokens = columns.Split(',');
			foreach(string colheader in tokens) {
				IColumnManagerColumn col = GetColumn(colheader);
				if(col != null) list.Add(col);
			}
			return list;
		}

		/// <summary>
		/// Returns a copy taken under the lock, so callers can add or delete columns while they
		/// iterate over it.
		/// </summary>
		public IEnumerable<IColumnManagerColumn> GetAllColumns() {
			lock(_columns) {
				return _columns.Values.Cast<IColumnManagerColumn>().ToList();
			}
		}
		
		public IList<IColumnManagerColumn> GetAnyColumn(IAssetType assettype) {
			return GetAnyColumn(new[] {assettype});
		}

		/// <summary>
		/// Merges the columns of all given asset types in order of first appearance. Each column
		/// appears only once.
		/// </summary>
		public IList<IColumnManagerColumn> GetAnyColumn(IEnumerable<IAssetType> assettypes) {
			var list = new List<IColumnManagerColumn>();
			foreach(IAssetType at in assettypes) {
				IEnumerable<IColumnManagerColumn> columns = _columnsByAssetType[at];
				foreach(IColumnManagerColumn col in columns) {
					if(!list.Contains(col)) {
						list.Add(col);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// A term matches only when its exact runtime type is AttributeColumnTerm, because the code
		/// compares GetType; subclasses are rejected. The first matching column in index order is
		/// returned, or null if none match.
		/// </summary>
		public IColumnManagerColumn GetAttributeColumn(IAttributeDefinition attdef) {
			var columns = _columnsByAssetType[attdef.AssetType].Where(column => {
				ColumnTerm ctb = column[attdef.AssetType];
				return ctb != null && ctb.Selection.Contains(attdef) && ctb.GetType() == typeof(AttributeColumnTerm);
			});

			return columns.FirstOrDefault();
		}

		/// <summary>
		/// Same search as GetAttributeColumn, but the term's exact type must be
		/// TrackingSwitchColumn.
		/// </summary>
		public IColumnManagerColumn GetTrackingSwitchColumn(IAttributeDefinition attdef) {
			var columns = _columnsByAssetType[attdef.AssetType].Where(column => {
				ColumnTerm ctb = column[attdef.AssetType];
				return ctb != null && ctb.Selection.Contains(attdef) && ctb.GetType() == typeof(TrackingSwitchColumn);
			});

			return columns.FirstOrDefault();
		}

		/// <summary>
		/// Exact-name lookup that returns null for an unknown token.
		/// </summary>
		public IColumnManagerColumn GetColumn(string token) {
			return (IColumnManagerColumn)_columns[token];
		}

		/// <summary>
		/// Returns null, not an empty sequence, for an unknown list name.
		/// </summary>
		public IEnumerable<IColumnManagerColumn> GetColumnList(string name) {
            IList<IColumnManagerColumn> columns;
            _namedLists.TryGetValue(name, out columns);
			return columns;
		}

		/// <summary>
		/// Adds a new child node holding the user's name and registers the column by name only, not
		/// by asset type. The app domain unload then makes the restarted application index the
		/// column from the profile. The heading key gets the user's name as its "en" override.
		/// </summary>
		public void CreateCustomColumn(string customername) {
			IProfile newprofile = _customColumnsProfile;
			var enumprofile = new EnumeratedProfile(newprofile);
			IProfile p = enumprofile.AddNode();
			Column column = CustomProfileColumn.Create(p, Global.MetaModel, customername);
		    _localizationOverrideService.UpsertOverride("en", column.Heading, customername);
			AddColumn(column);
            HttpRuntime.UnloadAppDomain();
		}

		/// <summary>
		/// Unknown or non-custom column names are ignored. The flag is stored as bool.ToString
		/// text, either "True" or "False".
		/// </summary>
		public void UpdateCustomColumnEditability(string columnName, bool isReadOnly) {
			var customColumn = _columns[columnName] as CustomProfileColumn;
			if(customColumn != null) {
				customColumn.OverrideIsNeverEditable(isReadOnly);
				IProfile profile = _customColumnsProfile[customColumn.ProfilePath];
				profile["IsNeverEditable"].Value = isReadOnly.ToString();
			}
		}

		public void AddCustomAttribute(IColumnManagerColumn column, IAttributeDefinition def) {
			AddCustomField((Column)column, def);
		}

		private void RemoveColumn(Column column) {
			lock(_columns) _columns.Remove(column.Name);
		}

		/// <summary>
		/// Around the change the column is removed from, then re-added to, the index under the
		/// definition's asset type. The profile is updated from the new selection, and clearing the
		/// cache makes grouped terms reflect the added attribute.
		/// </summary>
		private void AddCustomField(Column column, IAttributeDefinition def) {
			
			var cpc = column as CustomProfileColumn;
			if(cpc != null) {
				_columnsByAssetType.Remove(def.AssetType, column);
				cpc.Selection.Add(new ColumnSelection(def.Token)[0]);
				cpc.Attributes.Add(def);
				cpc.Add(def.AssetType);
				IProfile profile = _customColumnsProfile;
				cpc.Update(profile[cpc.ProfilePath]);
				_columnsByAssetType.Add(def.AssetType, column);
				cpc.ClearAssetTypeCache();
			}
		}

		/// <summary>
		/// Writes a new custom column node with one asset type and one attribute. For example,
		/// "Custom_Color" on "Story" is stored as Attributes "Story.Custom_Color". The column is
		/// not registered in memory here. A temporary CustomProfileColumn is built only to obtain
		/// its heading key.
		/// </summary>
		public void CreateNonCannedAttributeColumn(string userSuppliedName, string attribname, string assettypetoken) {
			var profileToEnumerate = new EnumeratedProfile(_customColumnsProfile);

			var p = profileToEnumerate.AddNode();
			p.Value = userSuppliedName;
			
			string fullAttrName = assettypetoken + "." + attribname;

			p["AssetTypes"].Value = assettypetoken;
			p["Attributes"].Value = fullAttrName;

			string customColumnLocalizationKey = new CustomProfileColumn(p, _meta).Heading;

			UpdateLocalizationOverridesForCustomFields(customColumnLocalizationKey, attribname, assettypetoken, userSuppliedName);
		}

		/// <summary>
		/// Keys are the attribute's key for each concrete type plus the column heading key. Union
		/// drops duplicate keys, and every key maps to the same override text, which may be null.
		/// </summary>
		private IDictionary<string, string> BuildLocalizationOverridesForCustomFields(string customColumnLocalizationKey, string attributeName, string assetTypeToken, string initialLocalizationOverride = null) {
			IAssetType assetType = _meta.GetAssetType(assetTypeToken);
			IEnumerable<string> attributeNameLocalizationKeys = assetType.ConcreteAssetTypes
				.Select(concreteAssetType => _localizationOverrideService.GetLocalizationKeyFromAttributeDefinitionParts(attributeName, concreteAssetType.Token));

			IEnumerable<string> allLocalizationKeys = attributeNameLocalizationKeys.Union(new List<string> { customColumnLocalizationKey });

			return allLocalizationKeys.ToDictionary(key => key, value => initialLocalizationOverride);
		}

		private void UpdateLocalizationOverridesForCustomFields(string customColumnLocalizationKey, string attributeName, string assetTypeToken, string initialLocalizationOverride) {
			IDictionary<string, string> overrides = BuildLocalizationOverridesForCustomFields(customColumnLocalizationKey, attributeName, assetTypeToken, initialLocalizationOverride);
			_localizationOverrideService.UpsertOverrides("en", overrides);
		}
		
		/// <summary>
		/// Returns the column only when the asset carries a real value. A missing attribute,
		/// DBNull, Oid.Null or whitespace text all yield null.
		/// </summary>
		public IColumnManagerColumn GetColumnIfHasValue(string token, Asset asset) {
            object val;
            if (!asset.TryGetAttributeValue(token, out val)) return null;
            if (val is System.DBNull) return null;
            if (val is Oid && (Oid)val == Oid.Null) return null;
            if (string.IsNullOrWhiteSpace(val.ToString())) return null;
		    return GetColumn(token);
		}

		public abstract class Column : IColumnManagerColumn {
			private System.Exception _exception;

			public abstract string Name { get; }
			public abstract string Description { get; }
			public abstract string Heading { get; }
			public abstract string ShortHeading { get; }
			public abstract ColumnSelection Selection { get; }
			public abstract AttributeSelection Attributes { get; }
			public abstract bool IsAlwaysEditable { get; }
			public abstract bool IsNeverEditable { get; }
			public abstract bool IsSortable { get; }
			public abstract JustifyOption Justify { get; }
			public abstract AssetTypeSelection AssetTypes { get; }
			public abstract bool HasCheckbox { get; }
			public abstract string CheckboxGroupValue { get; }
			public abstract bool IsValid { get; }
			public abstract bool IsCustom { get; }
			protected abstract SharedKeyList SharedKeys { get; }
			public abstract string HeaderIcon { get; }
			public abstract string SvgHeaderIcon { get; }

			AttributeSelection IColumnManagerColumn.Attributes { get { return Attributes; } }
			public virtual bool IsFilterable { get { return true; } }
			public Exception Exception {
				get { return _exception; }
				protected set { _exception = value; }
			}

			public bool SharesKey(SharedKey key) {
				return SharedKeys.Contains(key);
			}

			/// <summary>
			/// Caches grouped terms per asset-type selection. ClearAssetTypeCache swaps in a new
			/// dictionary instead of clearing it, so a reader holding the old one is unaffected.
			/// </summary>
			private ConcurrentDictionary<AssetTypeSelection, GroupedColumnTerm> _columns = new ConcurrentDictionary<AssetTypeSelection, GroupedColumnTerm>();
			internal void ClearAssetTypeCache() {
				_columns = new ConcurrentDictionary<AssetTypeSelection, GroupedColumnTerm>();
			}
			public bool IsFilterableForType(IAssetType type) {
				return this[type] != null && this[type].IsFilterable;
			}

			ColumnTerm IColumnManagerColumn.this[IAssetType assettype] { get { return this[assettype]; } }

			/// <summary>
			/// When several terms match, the order of Selection decides which one is returned;
			/// match means the term's asset types include the type, an ancestor or a descendant.
			/// </summary>
			public virtual ColumnTerm this[IAssetType assettype] {
				get {
					return Selection.FirstOrDefault(ctb => ctb.AssetTypes.IncludesAncestorOrDescendantOf(assettype));
				}
			}

			public IEnumerable<ColumnTerm> GetAllTermsForAssetType(IAssetType assetType) {
				return Selection.Where(ctb => ctb.AssetTypes.IncludesAncestorOrDescendantOf(assetType));
			}

			/// <summary>
			/// ConcurrentDictionary.GetOrAdd may run the factory more than once under concurrent
			/// calls but stores one value. Each factory run produces a new unique gadget ID.
			/// </summary>
			public ColumnTerm this[AssetTypeSelection assettypes] {
				get {
					return _columns.GetOrAdd(assettypes, CreateGroupedColumnTerm);
				}
			}

			/// <summary>
			/// Keeps the terms that apply to any of the asset types. A later term whose name is
			/// already present is skipped.
			/// </summary>
			private GroupedColumnTerm CreateGroupedColumnTerm(AssetTypeSelection assettypes)
			{
				var col = new ColumnSelection();
				foreach (var ctb in Selection) {
					if (assettypes.Any(assettype => ctb.AssetTypes.IncludesAncestorOrDescendantOf(assettype))) {
						if(!col.Contains(ctb.Name))
							col.Add(ctb);
					}
				}

				return new GroupedColumnTerm(col, Gadget.UniqueID());
			}

			/// <summary>
			/// Every value other than Right or Center maps to Left.
			/// </summary>
			protected JustifyOption ConvertJustification(Justification j) {
				switch(j) {
					case Justification.Right:
						return JustifyOption.Right;
					case Justification.Center:
						return JustifyOption.Center;
					default:
						return JustifyOption.Left;
				}
			}

			string IColumnManagerColumn.ColumnHeading { get { return Heading; } }
		}

		internal class ProfileColumn : Column {
			private readonly string _name;
			private AssetTypeSelection _assettypes;
			private readonly ColumnSelection _selection;
			private JustifyOption? _justify;
			private readonly string _customAttributesToken;
			private readonly string _checkboxGroupValue;
			private readonly bool _isalwayseditable;
			private readonly bool _isnevereditable;
			private readonly SharedKeyList _sharedkeys;
		    private readonly string _headerIcon;
		    private readonly string _svgHeaderIcon;
		    private readonly bool _isFilterable;
            private readonly bool _isSortable = true;
            private readonly bool _isvalid = true;
            
			private string CustomAttributesToken {
				get { return _customAttributesToken; }
			}

			private bool IsCustomAttributes {
				get { return _customAttributesToken != null; }
			}

			public sealed override string Name { get { return _name; } }
			public override string Description { get { return "ColumnDescription'" + Name; } }
			public override string Heading { get { return "ColumnHeading'" + Name; } }

			public override string ShortHeading { get { return "ColumnShortHeading'" + Name; } }

			public override JustifyOption Justify {
				// An explicit Justify value from the profile wins. Otherwise justification is
				// computed on first read and cached in _justify.
				get { return (_justify ?? (_justify = SetJustify())).Value; }
			}
			public override AssetTypeSelection AssetTypes { get { return _assettypes; } }
			public override ColumnSelection Selection { get { return _selection; } }
			public override AttributeSelection Attributes { get { return Selection.Flatten().GetAttributeSelection(); } }
			public sealed override bool IsValid { get { return _isvalid; } }
			public override bool IsAlwaysEditable { get { return _isalwayseditable; } }
			public override bool IsNeverEditable { get { return _isnevereditable; } }
			public override bool IsFilterable { get { return _isFilterable; } }
			public override bool IsSortable { get { return _isSortable; } }
			public override bool HasCheckbox { get { return CheckboxGroupValue != null; } }
            public override string CheckboxGroupValue { get { return _checkboxGroupValue; } }
			protected override SharedKeyList SharedKeys { get { return _sharedkeys; } }
		    public override string HeaderIcon { get { return _headerIcon; } }
		    public override string SvgHeaderIcon { get { return _svgHeaderIcon; } }
			public override bool IsCustom { get { return false; } }
            
			internal ProfileColumn(IProfile config, IMetaModel meta) : this(config, meta, GetName(config)) { }

			/// <summary>
			/// A "Custom" value is a pipe-separated token whose first part names the asset type.
			/// Any exception while loading marks the column invalid and keeps the exception. Fields
			/// after the failing step keep their defaults; for example, _isSortable stays true.
			/// </summary>
			protected ProfileColumn(IProfile config, IMetaModel meta, string name) {
				_name = name;
				_customAttributesToken = config["Custom"].Value;

				if(IsCustomAttributes && !CustomIsValid(meta)) {
					_isvalid = false;
					return;
				}
				
				try {
					_headerIcon = config["HeaderIcon"].Value;
                    _svgHeaderIcon = config["SvgIcon"].Value;
					_assettypes = LoadAssetTypes(config, meta);
					_selection = LoadSelection(config);
					_isalwayseditable = LoadAlwaysEditable(config);
					_isnevereditable = LoadNeverEditable(config);
					_isFilterable = LoadIsFilterable(config);
					_isSortable = LoadIsSortable(config);
					_sharedkeys = LoadSharedKeys(config);
					_justify = LoadJustification(config);
					_checkboxGroupValue = config["Checkbox"].Value;
				}
				catch(Exception ex) {
					Exception = ex;
					_isvalid = false;
				}
			}

			/// <summary>
			/// Enum.Parse is case-sensitive and throws on unknown text, which the constructor turns
			/// into an invalid column.
			/// </summary>
			private JustifyOption? LoadJustification(IProfile config) {
				string s = config["Justify"].Value;
				return s == null ? null : (JustifyOption)Enum.Parse(typeof(JustifyOption), s);
			}

			private bool LoadNeverEditable(IProfile config) {
				string s = config["IsNeverEditable"].Value;
				return s != null && Predicate.EvaluateToken(s);
			}

            private bool LoadIsSortable(IProfile config)
            {
                return Predicate.EvaluateToken(config["IsSortable"].Value);
            }

			/// <summary>
			/// An absent value means false. A present value must parse as a bool, or the column
			/// becomes invalid.
			/// </summary>
			private bool LoadAlwaysEditable(IProfile config) {
				string s = config["IsAlwaysEditable"].Value;
				return s != null && bool.Parse(s);
			}

			/// <summary>
			/// An absent value means filterable.
			/// </summary>
			private bool LoadIsFilterable(IProfile config) {
				string s = config["IsFilterable"].Value;
				return s == null || bool.Parse(s);
			}

			/// <summary>
			/// A custom token "A|B|C" becomes the attribute token "A.B_C".
			/// </summary>
			private ColumnSelection LoadSelection(IProfile config) {
				string token;
				if (IsCustomAttributes) {
					var tokens = CustomAttributesToken.Split(new[] {'|'});
					token = tokens[0] + "." + tokens[1] + "_" + tokens[2];
				} else
					token = config["Attributes"].Value;
				return new ColumnSelection(token);
			}

			/// <summary>
			/// Only concrete asset types are kept.
			/// </summary>
			private AssetTypeSelection LoadAssetTypes(IProfile config, IMetaModel meta) {
				var tokens = IsCustomAttributes ? CustomAttributesToken.Split(new[] { '|' }) : null;
				string assetTypeToken = IsCustomAttributes ? tokens[0] : config["AssetTypes"].Value;

				return new AssetTypeSelection(assetTypeToken, meta).Concrete;
			}

			/// <summary>
			/// With no token, the list holds only SharedKey.Empty, so SharesKey(SharedKey.Empty)
			/// returns true for such a column.
			/// </summary>
			private SharedKeyList LoadSharedKeys(IProfile config) {
				string token = config["SharedKeys"].Value;
				if(string.IsNullOrEmpty(token)) {
					var list = SharedKeyList.Empty.Clone();
					list.Add(SharedKey.Empty);
					return list;
				} else
					return SharedKeyList.FromToken(token);
			}

			/// <summary>
			/// The column is valid only if both lookups finish without throwing. Their results are
			/// not used.
			/// </summary>
			private bool CustomIsValid(IMetaModel meta) {
				var tokens = CustomAttributesToken.Split(new[] { '|' });
				string assetTypeToken = tokens[0];
				string attributeName = tokens[0] + "." + tokens[1] + "_" + tokens[2];
				try {
					var assetType = meta.GetAssetType(assetTypeToken);
					var attribute = meta.GetAttributeDefinition(attributeName);
				} catch {
					return false;
				}
				return true;
			}

			private JustifyOption SetJustify() {
				return ConvertJustification(DetermineJustification());
			}

			/// <summary>
			/// A custom column whose second token part is "List" is centered; any other custom
			/// column is left-justified. Otherwise a single term uses its own justification, and
			/// several terms keep a shared value only when all agree, falling back to Left.
			/// </summary>
			private Justification DetermineJustification() {
				if(IsCustomAttributes) {
					string[] tokens = CustomAttributesToken.Split(new[] { '|' });
					return (tokens[1] == "List") ? Justification.Center : Justification.Left;
				}
				if(Selection.Count == 0) return Justification.Left;
				if(Selection.Count == 1) return Selection[0].Justification;
				Justification lastjustify = Selection[0].Justification;
				bool alljustificationsarethesame = Selection.Select(ctb => ctb.Justification).All(currentjustify => currentjustify == lastjustify);
				return !alljustificationsarethesame ? Justification.Left : lastjustify;
			}

			public static string GetName(IProfile config) {
				return config.Name;
			}

			/// <summary>
			/// Writes the current asset-type and selection tokens back to the column's node.
			/// </summary>
			public void Update(IProfile profile) {
				Update(profile, _assettypes.Token, _selection.Token);
			}

			public static void Update(IProfile profile, string assettypestoken, string attributestoken) {
				profile["AssetTypes"].Value = assettypestoken;
				profile["Attributes"].Value = attributestoken;
			}

			/// <summary>
			/// CustomProfileColumn also nulls the node's value, which marks it as deleted when
			/// loading.
			/// </summary>
			public virtual void Delete(IProfile profile) {
				profile["AssetTypes"].Value = null;
				profile["Attributes"].Value = null;
			}

			/// <summary>
			/// Replaces the selection object rather than changing it. Callers clear the
			/// grouped-term cache afterwards.
			/// </summary>
			public void Add(IAssetType assetType) {
				_assettypes = new AssetTypeSelection(_assettypes.Append(assetType));
			}

			public void Remove(IAssetType assetType) {
				_assettypes = new AssetTypeSelection(_assettypes.Except(assetType));
			}
		}
		
		/// <summary>
		/// The name, the heading keys and ProfilePath all come from the node name. The node's value
		/// holds the user's title.
		/// </summary>
		internal class CustomProfileColumn : ProfileColumn {
			public const string ColumnPrefix = "Column_";
			private readonly string _value;
			private readonly string _profilepath;
			private bool _isNeverEditable;

			public CustomProfileColumn(IProfile config, IMetaModel meta)
				: base(config, meta, GetName(config)){
				_value = config.Value;
				_profilepath = config.Name;
				// Copies the loaded flag so OverrideIsNeverEditable can change it at run time.
				_isNeverEditable = base.IsNeverEditable;
			}

			public override string Description { get { return "CustomColumnDescription'" + _profilepath; } }
			public override string Heading { get { return "CustomColumn'" + _profilepath; } }
			public override string ShortHeading { get { return "CustomColumnShortHeading'" + _profilepath; } }
			public override bool IsCustom { get { return true; } }
			internal string Value { get { return _value; } }
			internal string ProfilePath { get { return _profilepath; } }

			public static string GetName(IProfile config) {
				return config.Name;
			}

			/// <summary>
			/// The title is stored on the node before construction, so Value is set when the column
			/// reads its node.
			/// </summary>
			public static CustomProfileColumn Create(IProfile p, IMetaModel meta, string newtitle) {
				p.Value = newtitle;
				return new CustomProfileColumn(p, meta);
			}

			public override void Delete(IProfile profile) {
				base.Delete(profile);
				profile.Value = null;
			}

			public override bool IsNeverEditable { get { return _isNeverEditable; } }

			public void OverrideIsNeverEditable(bool isNeverEditable)
			{
				_isNeverEditable = isNeverEditable;
			}
		}
	}
}
