/*
 * Abstract base for web controls that are built and configured from profile nodes. The static
 * CreateWidget factory checks the profile's VisibleIf predicate and creates the type named by the
 * profile value through reflection. It then injects dependencies and calls Configure, which stacks
 * the profile and resolves the context asset. Exceptions thrown while creating child controls,
 * pre-rendering or rendering are caught, and an ExceptionWidget is rendered in the widget's place.
 * Widgets link to the widget that created them through Creator, and bubble lists, contexts and
 * queries travel up that chain toward the page. Static helpers fetch single assets, compare
 * attribute values, expand {context|type|default} placeholders, fill dropdowns and attach
 * client-side event handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Web.Security;
using System.Web.UI;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Filters;
using ElviRa.Web.Helpers;
using ElviRa.Web.Injection;
using ElviRa.Web.Predicates;
using ElviRa.Web.Util;
using Attr=System.Web.UI.AttributeCollection;
using Control=System.Web.UI.Control;
using Label=System.Web.UI.WebControls.Label;
using WebControl=System.Web.UI.WebControls.WebControl;

namespace ElviRa.Web.Controls {
	using Services = ElviRa.Services;
	public abstract class Widget : Control, INeedScriptSite {
		/// <summary>
		/// Parent widget in the creation chain. It is null at the root, where PopulateBubbleList
		/// asks the page instead and BubbleContext and BubbleQuery2 stop.
		/// </summary>
		public Widget Creator { get; set; }
		/// <summary>
		/// Set only by Configure. Until Configure runs, Config is null and any member that indexes
		/// it without a null check throws; RefreshOpener and PopulateBubbleResolvers do check.
		/// </summary>
		private IProfile _config;
		public virtual IProfile Config { get { return _config; } }
		public ISkin Skin { get { return Global.Skin; } }
		/// <summary>
		/// Starts as the ctx passed to Configure. SetContextAsset replaces it when SourceContext
		/// resolves to another oid, and EnsureContextAssetAttributes replaces it with a merged
		/// copy.
		/// </summary>
		private Asset _context;
		private BubbleList _BubbleList;
		/// <summary>
		/// Fallback used by RefreshOpener when Config is null or has no RefreshOpener value.
		/// </summary>
		private bool refreshOpener;

		public virtual String AssetTypeKey {
			get {
				// Only a non-null result stays cached, so a missing AssetTypeKey entry is looked
				// up again on every read.
				if(_assettypekey == null) {
					_assettypekey = Config["AssetTypeKey"].Value;
				}
				return _assettypekey;
			}
		}

		public bool UseTypeFromContextAsset {
			get {
				string assetTypeKey = Config["UseTypeFromContextAsset"].Value;
				// A missing entry means false; any other text goes to bool.Parse, which throws
				// FormatException for anything but true or false.
				return assetTypeKey == null ? false : bool.Parse(assetTypeKey);
			}
		}

		protected Services Services { get { return Global.Services; } }
		protected ElviRa.Meta.IMetaModel Meta { get { return Global.MetaModel; } }

		protected IAssetType AssetType {
			get {
				if(UseTypeFromContextAsset) {
					// In this branch the context asset must already be set, since _context is
					// dereferenced directly.
					return _context.AssetType;
				} else {
					if (AssetTypeKey == null) {
						return null;
					}
					return Services.Meta.GetAssetType(AssetTypeKey);
				}
			}
		}
		
		public virtual String TitleTag {
			get {
				// Builds a localization key from the runtime type, which Title resolves through
				// Global.Loc; subclasses may override it to use another key.
				return "Title'" + GetType().FullName;
			}
		}

		public virtual String Title {
			get {
				return Global.Loc.Resolve(TitleTag);
			}
		}
		
		/// <summary>
		/// One manager shared by every widget; StableKey looks entries up by the profile path.
		/// </summary>
		private static readonly StableKeyManager _stablekeymanager = new StableKeyManager("ElviRa.Web.Controls.Widget");

		public virtual Asset ContextAsset { get { return _context; } }

		public BubbleList BubbleList {
			get {
				// Built once, on first read. PopulateBubbleList adds this widget's own resolver
				// values first and then those of each creator, ending at the page.
				if(_BubbleList == null) {
					_BubbleList = new BubbleList();
					PopulateBubbleList(_BubbleList);
				}
				return _BubbleList;
			}
		}

		/// <summary>
		/// Read from HttpContext.Current.Items rather than from the control tree, so it also works
		/// for widgets not yet added to a page. The cast throws if the stored item is not a Page.
		/// </summary>
		public override System.Web.UI.Page Page { get { return ((System.Web.UI.Page)System.Web.HttpContext.Current.Items["Page"]); } }

		public virtual bool IsReadOnly { get { return AssetIsReadOnly(ContextAsset); } }

		public IBasePage BasePage { get { return (IBasePage)Page; } }

		public virtual bool RefreshOpener {
			get {
				// When Config has a RefreshOpener value it takes precedence over the field; the
				// setter writes both.
				if(null == Config) { return refreshOpener; }
				string assetTypeKey = Config["RefreshOpener"].Value;
				return assetTypeKey == null ? refreshOpener : bool.Parse(assetTypeKey);
			}
			set {
				if(null != Config) {
					// Stored as bool.ToString output, "True" or "False", which bool.Parse reads
					// back in the getter.
					Config["RefreshOpener"].Value = value.ToString();
				}

				refreshOpener = value;
			}
		}

		protected static bool AssetIsReadOnly(Asset a) { return Helper.IsAssetReadOnly(a); }
		protected static bool AssetIsDeleted(Asset a) { return Helper.IsAssetDeleted(a); }

		public bool HasError {
			// _error is set by the catch blocks in CreateChildControls, OnPreRender and Render.
			get { return _error != null; }
		}

		protected override void CreateChildControls() {
			// Subclasses override InternalCreateChildControls; any exception becomes an
			// ExceptionWidget that Render outputs instead of the normal content.
			try {
				InternalCreateChildControls();
			} catch(Exception e) {
				_error = CreateExceptionWidget(e);
			}
		}

		protected virtual void InternalCreateChildControls() {
			base.CreateChildControls();
		}
		
		protected override void OnPreRender(EventArgs e) {
			try {
				// After an error, only the base PreRender runs, so the PreRender event still fires
				// while the subclass logic is skipped.
				if(HasError) {
					base.OnPreRender(e);
					return;
				}
				InternalOnPreRender(e);
			} catch (Exception exception) {
				_error = CreateExceptionWidget(exception);
			}
		}
		
		protected virtual void InternalOnPreRender(EventArgs e) {
			base.OnPreRender(e);
			
			// On a first request the flag is cleared, which also writes False into Config when a
			// profile is present.
			if(!Page.IsPostBack) {
				RefreshOpener = false;
			}
		}

		protected override void Render(HtmlTextWriter writer) {
			// A stored error replaces all output. An error raised inside InternalRender is
			// rendered after whatever had already been written.
			if(HasError) {
				_error.RenderControl(writer);
				return;
			}

			try {
				InternalRender(writer);
			} catch(Exception e) {
				_error = CreateExceptionWidget(e);
				_error.RenderControl(writer);
			}
		}

		protected virtual void InternalRender(HtmlTextWriter writer) {
			base.Render(writer);
		}

		protected override void OnInit(EventArgs e) {
			base.OnInit(e);

			// Forces CreateChildControls during Init, so child creation and its error capture
			// happen before PreRender.
			EnsureChildControls();
		}

		public static Widget CreateWidget(IProfile profile) {
			return CreateWidget(profile, null, null);
		}

		public static Widget CreateWidget(string profilename, IProfile Profile, Widget creator, Asset ctx) {
			// Picks the child profile named profilename and builds the widget from that node.
			return CreateWidget(Profile[profilename], creator, ctx);
		}
		
		public static Widget CreateWidget(string profilename, IProfile Profile, Widget creator) {
			return CreateWidget(profilename, Profile, creator, null);
		}

		public static Widget CreateWidget(IProfile profile, Widget creator, Asset ctx) {
			try {
				// Runs inside the try, so a failing predicate also yields an exception widget. A
				// false result returns null, which callers must handle.
				bool enabled = Predicate.EvaluateToken(profile["VisibleIf"]);
				if(!enabled) {
					return null;
				}
				string typeName = profile.Value;
				if (typeName == null) {
					// A profile with no value has no type to create; the catch below turns this
					// into an exception widget.
					throw new Exception("Cannot create null widget");
				}
				object instance = ActivateObject(typeName);
				return ConfigureWidget(creator, ctx, instance, profile);
			} catch (Exception e) {
				// Errors from type lookup, activation, the cast or Configure all become an
				// ExceptionWidget bound to the same profile and context, except SecurityException,
				// which ConfigureWidget handles itself.
				return CreateExceptionWidget(e, profile, ctx);
			}
		}

		protected Widget CreateExceptionWidget(Exception e) {
			return CreateExceptionWidget(e, Config, ContextAsset);
		}

		static Widget CreateExceptionWidget(Exception e, IProfile profile, Asset ctx) {
			// The exception widget goes through Configure like any other widget, so it also gets a
			// stacked Config and a context asset.
			var ww = new ExceptionWidget(e);
			ww.Configure(profile, ctx);
			return ww;
		}

		protected static Widget ConfigureWidget(Widget creator, Asset ctx, object o, IProfile profile) {
			// Throws InvalidCastException when the created type is not a Widget; CreateWidget
			// catches it.
			Widget w = (Widget)o;
			// Dependencies are injected before Creator and Configure, so Configure and
			// InitializeContextAsset can already use them.
			UIFactory.Default.InjectDependencies(w);
			w.Creator = creator;
			try {
				w.Configure(profile, ctx);
				return w;
			} catch (SecurityException e) {
				return new SecurityExceptionWidget(e);
			}
		}

		protected static object ActivateObject(string typeName) {
			// Type.GetType returns null for a name it cannot resolve, which the check below
			// reports. Activator.CreateInstance then needs a public parameterless constructor.
			Type t = Type.GetType(typeName);
			if(t == null) {
				throw new NullReferenceException("'" + typeName + "' is an invalid type.");
			}
		
			return Activator.CreateInstance(t);
		}

		public virtual string DefaultSourceContext { get { return null; } }
		
		public virtual void SetAnyIsEditable() {
		}

		public void Configure(IProfile Profile, Asset ctx) {
			// Config becomes the stacked profile returned by TemplateProfileStacker rather than
			// the profile that was passed in.
			_config = new TemplateProfileStacker().CreateProfile(Profile);
			_context = ctx;

			// A SourceContext in the profile takes precedence over the subclass's
			// DefaultSourceContext.
			String sctx = Config["SourceContext"].Value ?? DefaultSourceContext;
			if (sctx != null) {
				// ScopeContext is mapped to DefaultScope before it is resolved.
				if (sctx == "//Context/ScopeContext") {
				  sctx = "//Context/DefaultScope";
				}
				Oid sourceOid = Oid.Null;
				//Handle special case for Listview Widget. 
				if (sctx != "//Context/AssetListContext") {
					sourceOid = Helper.ResolveContextOid(sctx);
				}
				if(!sourceOid.IsNull) {
					// Queries only when there is no ctx or its token differs from the resolved
					// oid; a ctx whose token matches is reused without a query.
					if(ctx == null || ctx.Oid.Token != sourceOid.Token) {
						SetContextAsset(sourceOid);
					}
				}
			}
			// Subclass hook that runs once the final context asset is known, whether it was passed
			// in or fetched.
			if (_context != null) {
				InitializeContextAsset();
			}
		}
		
		protected void SetContextAsset(Oid oid) {
			// The selection starts with the PrefetchAttributes list from the profile; the name,
			// read-only, deletable and scope attributes are then added to it.
			AttributeSelection select = GetPrefetchAttributeSelection(oid.AssetType);
			select.Add(oid.AssetType.NameAttribute);
			select.Add(oid.AssetType.ReadOnlyAttribute);
			select.Add(oid.AssetType.DeletableAttribute);
			select.Add(oid.AssetType.ScopeRelation);
			if(oid.AssetType.SecurityScopeRelation != null) {
				select.Add(oid.AssetType.SecurityScopeRelation);
			}
			try {
				// Asset types without AssetState or IsInactive throw MetaException; the exception
				// is swallowed, so that attribute is simply left out.
				select.Add(oid.AssetType.GetAttributeDefinition("AssetState"));
			} catch(MetaException) {}
			try {
				select.Add(oid.AssetType.GetAttributeDefinition("IsInactive"));
			} catch(MetaException) {}

			IQuery2 q2 = new Query2(oid);
			q2.Selection = select;
			// Deleted assets are included, so a deleted context asset can still be loaded.
			q2.ConsiderDeleted = true;
			QueryResult res = Global.ServicesFrontEnd.Retrieve(q2);
			// Zero or several results are both reported as an access failure, using a
			// localization-style message key followed by the asset type token.
			if (res.Assets.Count != 1) {
				throw new SecurityException("Security'Cannot Access'" + oid.AssetType.Token);
			}
			_context = res.Assets[0]; 
		}
		
		private AttributeSelection GetPrefetchAttributeSelection(INameResolver resolver) {
			string s = Config["PrefetchAttributes"].Value;
			return new AttributeSelection(s, resolver);
		}

		protected virtual void InitializeContextAsset() {
		}

		protected void EnsureContextAssetAttributes(AttributeSelection selection) {
			// Returns early when every selected attribute is already present. If one is missing,
			// the whole selection is fetched in one query and merged into the cached context
			// asset.
			bool hasAttributes = true;
			foreach (IAttributeDefinition att in selection) {
				if (ContextAsset.GetAttribute(att) == null) {
					hasAttributes = false;
					break;
				}
			}
			if (hasAttributes) {
				return;
			}
			Asset asset = RetrieveSingleAsset(ContextAsset.Oid, selection);
			_context = AssetCache.Merge(ContextAsset, asset);
		}
		
		/// <summary>
		/// Passes context oids up the creator chain; at the root the list is dropped unless a
		/// subclass overrides this.
		/// </summary>
		public virtual void BubbleContext(List<Oid> c) {
			if (Creator != null) {
				Creator.BubbleContext(c);
			}
		}

		public virtual void BubbleQuery2(IQuery2 q) {
			if (Creator != null) {
				Creator.BubbleQuery2(q);
			}
		}

		protected virtual void PopulateBubbleList(BubbleList List) {
			// Own resolvers come first, then the creator's list, and for the root widget the
			// page's list.
			PopulateBubbleResolvers(List);

			if(Creator != null) {
				Creator.PopulateBubbleList(List);
			} else if(Page != null) {
				((IBasePage)Page).PopulateBubbleList(List);
			}
		}

		void PopulateBubbleResolvers(BubbleList list) {
			if (null == Config) { return; }
			// BubbleResolvers holds comma-separated names, each with its arguments under
			// BubbleResolvers/name. For example, "A,B" reads BubbleResolvers/A and then
			// BubbleResolvers/B. Names are not trimmed.
			string s = Config["BubbleResolvers"].Value;
			if(s == null) {
				return;
			}
			string[] names = s.Split(',');
			foreach (string name in names) {
				string args = Config["BubbleResolvers/" + name].Value;
				IFilterResolver resolver = Global.FilterMeta.GetResolver(args);
				string result = Helper.Convert(resolver.LoadValue());
				// A resolver value of "-" contributes nothing.
				if(result == "-") {
					continue;
				}
				Oid[] valueArray = (Oid[])Helper.Coerce(Helper.CoerceType.OidCollection, null, result);
				foreach (Oid val in valueArray) {
					// Every oid is stored under "ContextAsset", the key that {ContextAsset...}
					// placeholders in ApplyBubbleList look up.
					list.Add("ContextAsset", val);
				}
			}
		}
		
		/// <summary>
		/// With Conditional("DEBUG"), calls to this method are removed from builds that do not
		/// define DEBUG, as they are for DisplayDataSetContent.
		/// </summary>
		[Conditional("DEBUG")]
		public static void TraceQueryName(string name) {
			Trace.Write(string.Empty);
			Trace.Write("Trace Query: " + name);
		}
		
		[Conditional("DEBUG")]
		protected void DisplayDataSetContent(DataSet ds) {
			StringWriter sW = new StringWriter();

			sW.Write("\n");
			sW.Write("\n");
			ds.WriteXmlSchema(sW);
			sW.Write("\n");
			sW.Write("\n");
			ds.WriteXml(sW);
		}
		
		protected IProfile FindChildWithValue(IProfile p, String v) {
			ChildEnumeratingProfile CEP = new ChildEnumeratingProfile(p);
			for(int idx = 0; idx < CEP.Count; idx++) {
				IProfile ip = CEP[idx];
				// String equality is by value. The first child in enumeration order wins, and the
				// method returns null when no child matches.
				if(ip.Value == v) {
					return ip;
				}
			}
			return null;
		}
		
		protected IProfile FindChildWithValue(IProfile p, Asset a, int level) {
			Hashtable ht = new Hashtable();
			ChildEnumeratingProfile CEP = new ChildEnumeratingProfile(p);
			for(int idx = 0; idx < CEP.Count; idx++) {
				IProfile ip = CEP[idx];
				// Children with the same value overwrite each other, so the last one is kept.
				ht[ip.Value] = ip;
			}

			// Walks from the asset's own type through its Base chain, so the most specific
			// matching type token wins over a base type's entry.
			for(IAssetType at = a.AssetType; at != null; at = at.Base) {
				string s = at.Token;
				
				if (ht.ContainsKey(s)) {
					return (IProfile)ht[s];
				}
			}
			return null;
		}

		public IProfile RootProfile { get { return Global.CurrentUserProfile; } }
		
		public static bool TryRetrieveSingleAsset(Oid o, IEnumerable<IAttributeDefinition> sel, out Asset asset) {
			IQuery2 q2 = new Query2(o);
			// Unlike SetContextAsset, this query does not set ConsiderDeleted.
			q2.Selection.Add(sel);

			QueryResult res = Global.ServicesFrontEnd.Retrieve(q2);
            // Succeeds only with exactly one result; otherwise asset is null and the method
            // returns false.
            if (res.Assets.Count != 1) {
				asset = null;
				return false;
			}
			asset = res.Assets[0];
			return true;
		}

		public static Asset RetrieveSingleAsset(Oid o, IEnumerable<IAttributeDefinition> sel) {
			StackFrame sf = new StackFrame(1);
			Asset asset;
			if (!TryRetrieveSingleAsset(o, sel, out asset)) {
				// Throws when the query does not return exactly one asset, naming the oid token in
				// the message.
				throw new Exception(
					"RetrieveSingleAsset does not contain one asset. \n" +
					o.Token
				);
			}
			return asset;
		}
		
		protected bool CompareValues(AttributeType at, object a, object b) {
			switch(at) {
				case AttributeType.Relation: {
					Oid as1 = (Oid)a;
					Oid as2 = (Oid)b;
					return as1 == as2;
				}
				case AttributeType.AssetType: {
					IAssetType as3 = (IAssetType)a;
					IAssetType as4 = (IAssetType)b;
					// Is() tests whether as3 is as4 or derives from it, so a subtype equals its
					// base but not the other way round.
					return as3.Is(as4);
				}
				case AttributeType.Numeric: {
					DB.Real r1 = new DB.Real(a);
					DB.Real r2 = new DB.Real(b);
					return r1 == r2;
				}
				case AttributeType.Text: {
					DB.Str s1 = new DB.Str(a);
					DB.Str s2 = new DB.Str(b);
					return s1 == s2;
				}
				case AttributeType.LongInt: {
					DB.BigInt l1 = new DB.BigInt(a);
					DB.BigInt l2 = new DB.BigInt(b);
					return l1 == l2;
				}
				case AttributeType.Boolean:
				case AttributeType.Date:
				case AttributeType.Duration:
				case AttributeType.LongText:
				case AttributeType.Rank:
				case AttributeType.Opaque:
				case AttributeType.State: {
					// Compares string forms, mapping null to null; two nulls are equal and a
					// single null is not.
					return (a == null ? null : a.ToString()) == (b == null ? null : b.ToString());
				}
				case AttributeType.Password:
					// Password values never compare equal.
					return false;
				default:
					throw new Exception("Unknown AttributeType " + at.ToString());
			}
		}

		protected bool CompareAttributes(IAttribute a, IAttribute b) {
			// Two missing attributes count as equal; a single missing one does not.
			if (a == null && b == null) { return true; }
			if (a == null || b == null) { return false; }

			if (a.Definition.AttributeType != b.Definition.AttributeType) {
				return false;
			}
			if (a.Definition.IsMultivalue && !b.Definition.IsMultivalue) {
				return false;
			}
			if (!a.Definition.IsMultivalue && b.Definition.IsMultivalue) {
				return false;
			}
			// Both multivalue: the value collections are compared with Compare.Equal. Both single:
			// the values are compared by the shared attribute type.
			if (a.Definition.IsMultivalue && b.Definition.IsMultivalue) {
				return Compare.Equal(a.Values, b.Values);
			}
			return CompareValues(a.Definition.AttributeType, a.Value, b.Value);
		}
		
		public static string AssetDisplayName(Oid o) {
			var selection = AssetDisplayNameHelper.GetSelection(o.AssetType);
			var asset = RetrieveSingleAsset(o, selection);
			return AssetDisplayNameHelper.GetValue(asset);
		}

		public static bool TryGetAssetDisplayName(Oid oid, out string displayName) {
			var selection = AssetDisplayNameHelper.GetSelection(oid.AssetType);
			Asset asset;
			var result = TryRetrieveSingleAsset(oid, selection, out asset);
			displayName = result ? AssetDisplayNameHelper.GetValue(asset) : null;
			return result;
		}

		public static void FillFilterItems(V1DropDownList ddl, AssetList assets, int depth) {
			FillFilterItems(ddl, assets, depth, Transformers.AssetToOidToken);
		}

		public static void FillFilterItems(V1DropDownList ddl, AssetList assets, int depth, Func<Asset, String> transform) {
			// Two non-breaking spaces per level keep the indent visible in HTML; depth 2 gives
			// four. Child assets recurse with depth + 1 and the same transform.
			string indent = new string('\u00A0', depth * 2);
			foreach (Asset a in assets) {
				String name = AssetDisplayNameHelper.GetValue(a);
				ddl.AddItem(new System.Web.UI.WebControls.ListItem(indent + name, transform(a)));
				if(a.Children != null) {
					FillFilterItems(ddl, a.Children, depth + 1, transform);
				}
			}
		}

		protected IOperation GetDeleteOperation(Oid o) {
			return o.AssetType.GetOperation("Delete");
		}
		
		/// <summary>
		/// Per-instance counter. GetUniqueName appends it to the cleaned profile name, so a cleaned
		/// name N gives N0, then N1, and so on.
		/// </summary>
		int _namescount = 0;
		public string GetUniqueName() {
			string r = Helper.CleanStringToAsciiAlphNum(Config.Name);
			return r + _namescount++;
		}

		string _stablekey;
		string _assettypekey;
		Widget _error;

		protected string StableKey {
			get {
				if (_stablekey == null) {
					// Looked up by profile path with IdSeparator turned into underscores, then
					// cached for the widget's lifetime.
					_stablekey = _stablekeymanager[Config.Path].Replace(IdSeparator, '_');
				}
				return _stablekey;
			}
		}

		public static string ApplyBubbleList(BubbleList Bubble, ElviRa.Meta.IMetaModel meta, string token) {
			// The token comes back unchanged when there is no bubble data, no token or no meta
			// model.
			if(Bubble == null || Bubble.Count == 0) {
				return token;
			}
			if(token == null) { return token; }
			if(meta == null) { return token; }

			// Each pass searches from the start again, because the previous placeholder has been
			// replaced. Every '{' needs a later '}', or Substring throws.
			for(
				int start = token.IndexOf('{');
				start != -1;
				start = token.IndexOf('{')) {
				int end = token.IndexOf('}', start);
				// placeholder keeps the braces so the exact text can be replaced in token. For
				// example, "{ContextAsset|Story}" splits into the context "ContextAsset" and the
				// type "Story" with no default.
				string inner = token.Substring(start, end - start + 1);
				string placeholder = inner;
				inner = inner.Replace("{", String.Empty);
				inner = inner.Replace("}", String.Empty);
				string[] c = inner.Split('|');
				string context = c[0];
				IAssetType at = null;
				if(c.Length > 1) {
					at = meta.GetAssetType(c[1]);
				}
				string defaultValue = null;
				if(c.Length > 2) {
					defaultValue = c[2];
				}
				// Filtering by type uses Is, so oids of subtypes of the named type also match.
				System.Collections.ArrayList all = Bubble[context];
				ArrayList result = new ArrayList();
				if(all != null) {
					if(at == null) {
						result = all;
					} else {
						foreach(Oid o in all) {
							if(o.AssetType.Is(at)) {
								result.Add(o);
							}
						}
					}
				}
				string str = String.Empty;
				// if default-value was passed, use that default
				if(result.Count == 0 && defaultValue != null) {
					result.Add(Oid.FromToken(defaultValue, meta));
				}
				
				// Matches are joined with commas: two oids give "T1,T2" and no oids give an empty
				// string, after the leading comma is removed.
				foreach(Oid oid in result) {
					str += "," + oid.Token;
				}
				if(str != String.Empty) {
					str = str.Remove(0, 1);
				}
				// String.Replace swaps every occurrence of the same placeholder in one pass.
				token = token.Replace(placeholder, str);
			}
			return token;
		}
		/// <summary>
		/// clears a profile's files for each item in the stringlist
		/// </summary>
		/// <param name="to">destination profile to clear</param>
		/// <param name="keys">field keys to clear</param>
		public static void ClearProfile(IProfile to, StringList keys) {
			// Clears the profile's own value as well as each listed key.
			to.Value = null;
			foreach(String key in keys) {
				to[key].Value = null;
			}
		}

		public static void CopyProfile(IProfile from, IProfile to, StringList keys, ElviRa.Utility.ITransformer t) {
			// The value is copied as is; each key's value passes through the transformer and is
			// cast back to string.
			to.Value = from.Value;
			foreach(String key in keys) {
				to[key].Value = (string)t.Transform(from[key].Value);
			}
		}

		protected ListDictionary GetFilterContext(Oid o) {
			ListDictionary ld = new ListDictionary();
			// "$ContextAsset" is always present; "$Scope" is added only when the scope context
			// resolves to at least one oid.
			ld.Add("$ContextAsset", o);
			OidCollection c = Helper.ResolveContextOidCollection("/Context/ScopeContext");
			if(c.Count > 0) {
				ld["$Scope"] = c.ToArray();
			}
			return ld;
		}
		protected Oid SaveAsset(Asset asset, string comment) {
			try {
				// The asset keeps the momentless form of the saved oid, while the caller gets the
				// full oid from Save. On DataException the error goes to HandleDataException and
				// the asset's current oid is returned instead.
				Oid retVal = Services.Save(asset, comment);
				asset.Oid = retVal.Momentless;
				return retVal;
			} catch (DataException e) {
				HandleDataException(asset, e);
				return asset.Oid;
			}
		}

		protected virtual void HandleDataException(Asset asset, DataException e) {
			BasePage.LogError(e.Message);
		}

		public static void HookEvent(System.Web.UI.WebControls.HyperLink ctrl, String eventname, String code) {
			// A click on a link without a URL gets a void javascript URL, and ";return false;" is
			// appended so the browser does not navigate.
			if(eventname == "click" && ctrl.NavigateUrl.Length == 0) {
				ctrl.NavigateUrl = "javascript:void(0);";
				code += ";return false;";
			}
			HookEvent((WebControl)ctrl, eventname, code);
		}

		public static void HookEvent(System.Web.UI.HtmlControls.HtmlControl ctrl, String eventname, String code) {
			// The event name gets an "on" prefix, so "click" becomes the onclick attribute.
			ctrl.Attributes.Add("on" + eventname, code);
		}

		public static void HookEvent(System.Web.UI.WebControls.WebControl ctrl, String eventname, String code) {
			ctrl.Attributes.Add("on" + eventname, code);
		}

		public static void HookEvent(V1ControlRenderer ctrl, String eventname, String code) {
			ctrl.Attributes.Add("on" + eventname, code);
		}

		public static void HookEvent(V1Link ctrl, String eventname, String code) {
			// Same click handling as the HyperLink overload, using Href instead of NavigateUrl.
			if(eventname == "click" && string.IsNullOrEmpty(ctrl.Href)) {
				ctrl.Href = "javascript:void(0);";
				code += ";return false;";
			}
			HookEvent((V1ControlRenderer)ctrl, eventname, code);
		}

		protected void RegisterUpdater(Control ctrl, String value) {
			((IUpdaterSite)Page).RegisterUpdater(ctrl, value);
		}
		
		public virtual IDictionary PendingUpdates { get { return null; } }
		
		/// <summary>
		/// Subclasses that read GridToken must override it, because the base getter throws.
		/// </summary>
		protected virtual String GridToken { get { throw new NotImplementedException(); } }

		protected virtual IControlManager ControlManager { get { return Global.ControlManager; } }

		IScriptSite _script;

		/// <summary>
		/// Assigned from outside through INeedScriptSite; the widget itself never sets it.
		/// </summary>
		public IScriptSite ScriptSite {
			get { return _script; }
			set { _script = value; }
		}
	}
}
