/*
 * Collects static helpers that the web layer shares. The static constructor reads the assembly
 * version and commit metadata once. Other helpers turn raw profile, request and context strings
 * into meta-model values (Oids, asset types, attribute definitions, enums, booleans) and back.
 * Coerce and Decoerce form a pair keyed by CoerceType, which GetCoerceTypeFromAttributeDefinition
 * picks from a definition, so a submitted string can become a typed value and later be written out
 * again. The remaining helpers answer per-asset questions (read-only, closed, deleted, important)
 * or build AttributeSelection lists for grids. Lookups go through Global or the service locator,
 * and the class keeps no state beyond read-only version fields, compiled regexes and one allow
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets.Grids;
using ElviRa.Web.Models.ImportantFields;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using Attribute = System.Attribute;

namespace ElviRa.Web {
    public static class Helper {
        private static readonly Version Version;
        public static readonly string VersionMajorMinor;
        public static readonly string VersionString;
        public static readonly string Commit;
        /// <summary>
        /// Runs once per AppDomain before Helper is first used, so every version field is set
        /// before any caller can read it.
        /// </summary>
        static Helper() {
            Version = Assembly.GetExecutingAssembly().GetName().Version;
            VersionMajorMinor = string.Format("{0}.{1}", Version.Major, Version.Minor);
            VersionString = Version.ToString();
            // Becomes an empty string when the assembly carries no AssemblyMetadata attribute with
            // the key "Commit".
            Commit = GetAssemblyMetadataValue("Commit");
        }

        public static string MapPath(string file) {
            // AppDomainAppVirtualPath is null when the code runs outside a hosted ASP.NET
            // application, such as in a test runner, so the path then falls back to the AppDomain
            // base directory.
            string root = HttpRuntime.AppDomainAppVirtualPath != null ? HttpRuntime.AppDomainAppPath : AppDomain.CurrentDomain.BaseDirectory;
            // A null root becomes "." and a null file becomes empty, so MapPath(null) returns the
            // root itself. Path.Combine returns a rooted file argument unchanged.
            return Path.Combine(root ?? ".", file ?? string.Empty);
        }

        /// <summary>
        /// Resolved indirect profile keys. First look for the provided profile value, then
        /// check for a <i>path</i> property: <c>profilename + "Path"</c>, and retrieve the value of the profilename
        /// that corresponds to that value. This call is exactly the same as calling
        /// profile["path"] but in the event that the value of <i>profilename</i> is changed,
        /// the correct value of <i>profilename</i> will always be retrieved.
        /// </summary>
        public static IProfile ResolveIndirect(IProfile profile, string path) {
            // For path "Filter", this reads the key "FilterPath". If that key holds
            // "Saved/Filter1", the result is profile["Saved/Filter1"]. If it holds no value, the
            // result is profile["Filter"].
            string p = profile[path + "Path"].Value;
            return p == null ? profile[path] : profile[p];
        }

        /// <summary>
        /// Converts a shorthand token ($Me, $PrimaryScope, $Scope) into the token of the
        /// corresponding current context.  Any other input is returned unchanged.
        /// </summary>
        public static string Convert(string input) {
            // The comparisons ignore case, so "$me" and "$ME" resolve just like "$Me".
            if(input.EqualsIgnoringCase("$Me"))
                return Security.LoggedInUser.Token;

            if(input.EqualsIgnoringCase("$PrimaryScope"))
                return Global.ContextManager.PrimaryScopeContext.Token;

            if(input.EqualsIgnoringCase("$Scope"))
                return Global.ContextManager.ScopeContext.Token;

            return input;
        }

        public enum CoerceType {Default, AssetTypeCollection, OidCollection, OidKey, OidMoment, CommaSeparatedList, JsonStringArray}

        /// <summary>
        /// The checks run in a fixed order, so the attribute type wins over the name. A Relation
        /// attribute named "Key" still gets OidCollection. CommaSeparatedList is never chosen here
        /// and appears only when a caller passes it to Coerce explicitly.
        /// </summary>
        public static CoerceType GetCoerceTypeFromAttributeDefinition(IAttributeDefinition attributeDefinition)
        {
            if (attributeDefinition.AttributeType == AttributeType.Relation)
                return CoerceType.OidCollection;

            if (attributeDefinition.AttributeType == AttributeType.AssetType)
                return CoerceType.AssetTypeCollection;

            if (attributeDefinition.Name == "Key")
                return CoerceType.OidKey;

            if (attributeDefinition.Name == "Moment")
                return CoerceType.OidMoment;


            if (attributeDefinition.AttributeType == AttributeType.Text && attributeDefinition.IsMultivalue)
                return CoerceType.JsonStringArray;

            return CoerceType.Default;
        }

        /// <summary>
        /// Ignores the success flag and returns whatever TryGetAttributeValue left in the out
        /// parameter. Its signature matches the lookup delegate, so IsValidAttributeValue uses it
        /// as the default pending-value lookup.
        /// </summary>
        public static object GetAttributeValue(IAttributeDefinition attdef, Asset asset) {
            object value;
            asset.TryGetAttributeValue(attdef, out value);
            return value;
        }


        /// <summary>
        /// Only relation attributes are checked, and every other attribute type passes. A query
        /// must find every supplied related ID inside the valid-values filter. The value counts as
        /// valid only when the number of matching assets equals the number of supplied IDs.
        /// </summary>
        public static bool IsValidAttributeValue(Asset asset, IAttributeDefinition attribdef, object value, Func<IAttributeDefinition, Asset, object> pendingValueLookup=null)
        {
            if (attribdef.AttributeType == AttributeType.Relation)
            {
                // A collection contributes its Count, and any single value counts as one. For
                // example, an array of three Oids needs three matching assets to be valid.
                var count = value is ICollection ? (value as ICollection).Count : 1;

                var relType = attribdef.RelatedAssetType;
                var query = new Query2(relType);

                var vvService = ServiceLocator.Locator.Resolve<ITeamProcessService>();

                // Attributes under team process take their filter from the service, which also
                // receives the lookup so pending values of the asset can shape the filter. Other
                // attributes use the plain valid-values filter.
                var validValues = vvService.IsAttributeUnderTeamProcess(attribdef)
                    ? vvService.GetValidValuesFilter2(asset, attribdef, pendingValueLookup ?? GetAttributeValue)
                    : ValidValuesHelper.GetValidValuesFilter2(asset, attribdef);

                // The valid-values filter is applied first and the ID equality term is added
                // afterwards, so a result has to satisfy both.
                query.Filter2.FromToken(validValues, relType);

                query.Filter2.AddOperatorTerm(OpType.Equal, true, relType.IDAttribute, value);
                var results = Global.Services.Retrieve(query).Assets;

                return results.Count() == count;
            }
            return true;
        }

        /// <summary>
        /// Any failure, including the invalid-action case, is rethrown as one wrapping exception
        /// whose message holds the value, the definition token and the action. The original
        /// exception is kept as the inner exception.
        /// </summary>
        public static object Coerce(Helper.CoerceType CoerceAction, IAttributeDefinition def, object value)
        {
            try
            {
                switch (CoerceAction)
                {
                    case Helper.CoerceType.Default:
                        // With no definition, the value passes through unchanged. Otherwise the
                        // definition converts it to its own type.
                        return def == null ? value : def.Coerce(value);
                    case Helper.CoerceType.CommaSeparatedList:
                        // The direct cast means a non-string value fails with
                        // InvalidCastException, which then reaches the wrapping catch below.
                        return Helper.CoerceCommaSeparatedList(def, (string)value);
                    case Helper.CoerceType.AssetTypeCollection:
                        return new AssetTypeSelection(value as string, Global.MetaModel);
                    case Helper.CoerceType.OidCollection:
                        // The related asset type is passed only when a definition exists. The
                        // tokens are parsed against the global meta-model and returned as an Oid
                        // array.
                        return new OidCollection(value as string, Global.MetaModel, def == null ? null : def.RelatedAssetType).ToArray<Oid>();
                    case Helper.CoerceType.OidKey:
                        // Key and Moment come from parsing the whole Oid token. Non-string input
                        // yields null instead of throwing.
                        return value is string ? Oid.FromToken((string)value, Global.MetaModel).Key : null;
                    case Helper.CoerceType.OidMoment:
                        return value is string ? Oid.FromToken((string)value, Global.MetaModel).Moment : null;
                    case Helper.CoerceType.JsonStringArray:
                        // Expects a JSON array of strings, for example ["a","b"]. Non-string input
                        // yields null.
                        return value is string ? JsonConvert.DeserializeObject<string[]>(value as string) : null;
                    default:
                        // Reached only for enum values outside the declared members, such as an
                        // integer cast to CoerceType.
                        throw new Exception("Invalid CoerceAction type.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to coerce object (" + (value != null ? value.ToString() : null) + ") with definition (" + def.Token + ") using action (" + CoerceAction.ToString() + ")", ex);
            }
        }

        /// <summary>
        /// "a,b" becomes an object[] holding def.Coerce("a") and def.Coerce("b"). A single item
        /// such as "a" returns the coerced scalar, not a one-element array. Items are not trimmed,
        /// so "a, b" coerces " b". An empty string splits into one empty item.
        /// </summary>
        private static object CoerceCommaSeparatedList(IAttributeDefinition def, string list)
        {
            string[] items = list.Split(',');
            if (items.Length == 1)
                return def.Coerce(items[0]);
            object[] values = new object[items.Length];
            for (int index = 0; index < items.Length; ++index)
                values[index] = def.Coerce(items[index]);
            return values;
        }

        /// <summary>
        /// Turns a typed value back into the string form that Coerce accepts. CommaSeparatedList,
        /// OidKey and OidMoment have no case here, so they reach the default branch and throw,
        /// wrapped like every other failure.
        /// </summary>
        public static string Decoerce(CoerceType CoerceAction, IAttributeDefinition def, object value) {
            try {
                switch(CoerceAction) {
                    case CoerceType.Default:
                        // Strings pass through untouched. Collections go through ConvertToString.
                        // Any other value is first normalised by the definition and then converted
                        // with ToString.
                        if(value is string)
                            return (string)value;
                        if(value is ICollection)
                            return ConvertToString((ICollection)value);
                        return def.Coerce(value).ToString();
                    case CoerceType.AssetTypeCollection:
                        if(value is string)
                            return (string)value;
                        if(value is AssetTypeSelection)
                            return ((AssetTypeSelection)value).Token;
                        // A plain collection is cast element by element to IAssetType, so every
                        // element must be an asset type.
                        if(value is ICollection)
                            return new AssetTypeSelection(((ICollection)value).Cast<IAssetType>()).Token;
                        return string.Empty;
                    case CoerceType.OidCollection:
                        if(value is string)
                            return (string)value;
                        if(value is OidCollection)
                            return ((OidCollection)value).Token;
                        // Any other collection is wrapped in a new OidCollection to produce its
                        // token.
                        if(value is ICollection)
                            return new OidCollection((ICollection)value).Token;
                        return string.Empty;
                    case CoerceType.JsonStringArray:
                        // Only a string[] is serialised, for example {"a","b"} becomes ["a","b"].
                        // Every other value, including null, gives an empty string.
                        if(value is string[])
                            return JsonConvert.SerializeObject(value as string[]);
                        return string.Empty;
                    default:
                        throw new Exception("Invalid CoerceAction type.");
                }
            }
            catch(Exception ex) {
                throw new Exception("Failed to decoerce object (" + value + ") with definition (" + def.Token + ") using action (" + CoerceAction.ToString() + ")", ex);
            }
        }

        /// <summary>
        /// The first element alone decides how the whole list is tokenised. A list that starts with
        /// an Oid is treated entirely as Oids, and a list of none of the three kinds is joined with
        /// commas. An empty list gives an empty string.
        /// </summary>
        private static string ConvertToString(ICollection list) {
            if(list.Count == 0)
                return string.Empty;
            var firstitem = list.Cast<object>().First();
            if(firstitem is Oid)
                return new OidCollection(list).Token;
            if(firstitem is IAssetType)
                return new AssetTypeSelection(list.Cast<IAssetType>()).Token;
            if(firstitem is IAttributeDefinition)
                return new AttributeSelection(list.Cast<IAttributeDefinition>()).Token;
            return list.Join(",");
        }

        /// <summary>
        /// Reads one string property of the assembly-level attribute T by reflection, or returns an
        /// empty string when the attribute is absent. Attribute.GetCustomAttribute throws
        /// AmbiguousMatchException when T is applied more than once.
        /// </summary>
        public static string GetAssemblyAttributeValue<T>(string key) {
            Type attributetype = typeof(T);
            var assemblyAttribute = System.Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), attributetype);
            return assemblyAttribute == null ? string.Empty : GetPropertyValue(attributetype, assemblyAttribute, key);
        }

        /// <summary>
        /// AssemblyMetadataAttribute can appear several times, so this picks the first whose Key
        /// equals the key, compared case-sensitively. It returns an empty string when none matches.
        /// </summary>
        public static string GetAssemblyMetadataValue(string key) {
            Type attributetype = typeof(AssemblyMetadataAttribute);
            var assemblyAttributes = System.Attribute.GetCustomAttributes(Assembly.GetExecutingAssembly(), attributetype);
            var assemblyAttribute = assemblyAttributes.FirstOrDefault(a => GetPropertyValue(attributetype, a, "Key") == key);
            return assemblyAttribute == null ? string.Empty : GetPropertyValue(attributetype, assemblyAttribute, "Value");
        }
        
        private static string GetPropertyValue(Type type, System.Attribute a, string property) {
            // The property must exist on the type and hold a string. Otherwise GetProperty or the
            // cast throws.
            return (string)type.GetProperty(property).GetValue(a);
        }

        #region MetaModel Helpers
        /// <summary>
        /// Accepts null (Oid.Null), an Oid (returned as is) or a token string (parsed). Every other
        /// type throws ArgumentTypeException.
        /// </summary>
        public static Oid ToOid(this object input) {
            if(input == null)
                return Oid.Null;
            if(input is Oid)
                return (Oid)input;
            if(input is string)
                return ((string)input).ToOid();
            throw new ArgumentTypeException("Input cannot be converted to an Oid.", input, "input");
        }

        public static Oid ToOid(this string s) {
            // The literal text "null" is the token for the empty Oid and is handled before any
            // parsing.
            if(s == "null")
                return Oid.Null;
            return Oid.FromToken(s, Locator.Resolve<IMetaModel>());
        }

        /// <summary>
        /// Returns Oid.Null if not parsing, because Oid.Null.HasMoment == false
        /// </summary>
        public static Oid TryToOid(object input) {
            if(input == null)
                return Oid.Null;
            if (input is Oid)
                return (Oid) input;

            Oid output;
            string source = input as string;
            // "null" and "-" are treated as empty without parsing. Unparseable tokens also end as
            // Oid.Null, so a caller can't tell a bad token from an empty one.
            if (source != "null" && source != "-" && Oid.TryFromToken(source, Global.MetaModel, out output))
                return output;

            return Oid.Null;
        }

        public static IAssetType ToAssetType(this string assetTypeToken) {
            return Locator.Resolve<IMetaModel>().GetAssetType(assetTypeToken);
        }

        public static IAssetType[] ToAssetTypes(this string[] assetTypeTokens) {
            return assetTypeTokens.Select(token => token.ToAssetType()).ToArray();
        }

        public static IAttributeDefinition ToAttributeDefinition(this string attributeDefinitionToken) {
            // A null token short-circuits to null before the meta-model is resolved.
            if (attributeDefinitionToken == null)
                return null;
            return Locator.Resolve<IMetaModel>().GetAttributeDefinition(attributeDefinitionToken);
        }

        public static IAttributeDefinition TryAttributeDefinition(this string attributeDefinitionToken) {
            if (attributeDefinitionToken == null) return null;
            IAttributeDefinition def;
            // Unlike ToAttributeDefinition, this uses the Try lookup and returns whatever it
            // leaves in def when the token is unknown.
            Locator.Resolve<IMetaModel>().TryGetAttributeDefinition(attributeDefinitionToken, out def);
            return def;
        }

        /// <summary>
        /// Starts from DisplayName as the fallback. It then searches the columns for the
        /// definition's asset type together with the types in its AssetTypes collection. The
        /// heading of the first column holding a matching attribute replaces the name.
        /// </summary>
        public static string ColumnName(this IAttributeDefinition relationDef) {
            string name = relationDef.DisplayName;

            var assetTypes = relationDef.AssetType.Concat(relationDef.AssetType.AssetTypes);
            IList<IColumnManagerColumn> columns = Global.ColumnManager.GetAnyColumn(assetTypes.ToArray());

            foreach (var col in columns)
            {
                var att = col.Attributes.FirstOrDefault(a =>
                    {
                        // Comparing the Base token lets an attribute copied onto a derived type
                        // still match the definition declared on its base type.
                        string token = a.Base != null ? a.Base.Token : a.Token;
                        return token == relationDef.Token;
                    });
                if (att != null)
                {
                    name = col.Heading;
                    break;
                }
            }
            return name;
        }
        #endregion

        #region Config Getters
        public static bool ProfileBool(IProfile profile, string name) {
            return ProfileBool(profile, name, false);
        }
        public static bool ProfileBool(IProfile profile, string name, bool def) {
            // A non-empty value that isn't "true" or "false" makes ToBool throw instead of falling
            // back to the default.
            return ToBool(profile[name].Value, def);
        }

        public static void ProfileBool(IProfile profile, string name, ref bool value) {
            ProfileBool(profile, name, ref value, false);
        }
        public static void ProfileBool(IProfile profile, string name, ref bool value, bool def) {
            value = ToBool(profile[name].Value, def);
        }

        public static string ProfileString(IProfile profile, string name) {
            return ProfileString(profile, name, null);
        }
        public static string ProfileString(IProfile profile, string name, string def) {
            // Only a null value falls back to def. An empty string is returned as is.
            return profile[name].Value ?? def;
        }

        public static void ProfileAttributeDefinition(IProfile config, string name, ref IAttributeDefinition definition) {
            ProfileAttributeDefinition(config, name, ref definition, null);
        }
        public static void ProfileAttributeDefinition(IProfile profile, string name, ref IAttributeDefinition definition, IAttributeDefinition def) {
            var str = profile[name].Value;
            // Here, unlike ProfileString, an empty string also counts as missing and yields the
            // supplied default.
            definition = string.IsNullOrEmpty(str) ? def : Global.MetaModel.GetAttributeDefinition(str);
        }

        #endregion

        /// <summary>
        /// Removes every character that isn't an ASCII letter or digit, so "My Field-1" becomes
        /// "MyField1".
        /// </summary>
        private static readonly Regex _rxNonAsciiAlphaNum = new Regex(@"[^A-Za-z0-9]",RegexOptions.Compiled);
        internal static string CleanStringToAsciiAlphNum(string input) {
            return _rxNonAsciiAlphaNum.Replace(input, "");
        }

        /// <summary>
        /// Also keeps the underscore, so "Custom_Field 2" becomes "Custom_Field2".
        /// </summary>
        private static readonly Regex _rxInvalidCustomName = new Regex(@"[^A-Za-z0-9_]", RegexOptions.Compiled);
        internal static string CleanCustomAttributeName(string input) {
            return _rxInvalidCustomName.Replace(input, "");
        }

        #region Grid Helpers
        /// <summary>
        /// Selects custom attributes that are not canned. When an attribute is shown through a
        /// different DisplayByAttribute, that attribute is added as well so grids can show the
        /// display value.
        /// </summary>
        public static AttributeSelection GetCustomAttributes(IAssetType type) {
            var sel = new AttributeSelection();
            foreach(var att in type.GetAllAttributeDefinitions()) {
                if(att.IsCustom && !att.IsCanned) {
                    sel.Add(att);
                    if(att.DisplayByAttribute != null && att.DisplayByAttribute != att)
                        sel.Add(att.DisplayByAttribute);
                }
            }
            return sel;
        }

        /// <summary>
        /// Works like GetCustomAttributes, but keeps only attributes visible in the asset's own
        /// ambit and adds companion attributes for multivalue ones.
        /// </summary>
        public static AttributeSelection GetVisibleCustomAttributes(Asset asset) {
            
            var assetAmbit = new AssetAmbit(asset);

            var sel = new AttributeSelection();
            foreach(var att in asset.AssetType.GetAllAttributeDefinitions()) {
                if(att.IsCustom && !att.IsCanned && att.IsVisible(assetAmbit)) {
                    sel.Add(att);
                    if(att.DisplayByAttribute != null && att.DisplayByAttribute != att)
                        sel.Add(att.DisplayByAttribute);

                    if(att.IsMultivalue) {
                        // load .Inactive and .IsDeleted for each multivalued attribute
                        IAttributeDefinition attinact;
                        // For a multivalue attribute "Custom_Tags", this looks up
                        // "Custom_Tags.Inactive" and "Custom_Tags.IsDeleted". Each companion is
                        // added only when the asset type defines it.
                        if(asset.AssetType.TryGetAttributeDefinition(att.Name + ".Inactive", out attinact))
                            sel.Add(attinact);

                        IAttributeDefinition attdeleted;
                        if(asset.AssetType.TryGetAttributeDefinition(att.Name + ".IsDeleted", out attdeleted))
                            sel.Add(attdeleted);
                    }
                }
            }
            return sel;
        }

        public static AttributeSelection GetCustomRelationAttributes(IEnumerable<IAssetType> types) {
            var sel = new AttributeSelection();
            // Read once before the loops, because the property parses the user's profile on every
            // access.
            var hidden = HiddenCustomTypes;
            foreach(var type in types) {
                var atts = GetCustomAttributes(type);
                foreach(var att in atts) {
                    if(att.AttributeType == AttributeType.Relation) {
                        // A relation inherited by a derived type collapses to its base definition,
                        // so the hidden check and the selection both work on the base.
                        var realatt = att.Base ?? att;
                        if(!hidden.Contains(realatt))
                            sel.Add(realatt);
                    }
                }
            }
            return sel;
        }

        /// <summary>
        /// Builds the extra filter choices from filterable, globally visible columns and their
        /// visible terms. Four kinds of definition qualify: single-value relations to List types,
        /// custom booleans, relations to types that are neither List nor Scope, and multivalue text
        /// that is either TaggedWith or custom.
        /// </summary>
        public static AttributeSelection GetMoreAttributes(IEnumerable<IAssetType> types) {
            var colmanager = Locator.Resolve<IColumnManager>();
            var sel = new AttributeSelection();
            var ListAssetType = Global.MetaModel.GetAssetType("List");
            var ScopeAssetType = Global.MetaModel.GetAssetType("Scope");

            foreach(var type in types) {
                var columns = colmanager.GetAnyColumn(type);
                foreach(var col in columns) {
                    if(col.IsVisible(Ambit.Global) && col.IsFilterable) {
                        var colterm = col[type];
                        if(colterm != null && colterm.IsVisible(Ambit.Global)) {
                            var definitions = colterm.GetFilterSelection(type);
                            definitions.Where(def =>
                                (def.AttributeType == AttributeType.Relation && !def.IsMultivalue && def.RelatedAssetType.Is(ListAssetType)) ||
                                (def.AttributeType == AttributeType.Boolean && def.IsCustom) ||
                                (def.AttributeType == AttributeType.Relation && !def.RelatedAssetType.Is(ListAssetType)
                                    && !def.RelatedAssetType.Is(ScopeAssetType)) ||
                                ((def.AttributeType == AttributeType.Text && def.IsMultivalue) && (def.Name == "TaggedWith" || def.IsCustom)))
                                .ForEach(def => sel.Add(GetMostGeneralAttributeDefinition(def)));
                        }
                    }
                }
            }
            return sel;
        }

        /// <summary>
        /// Prefers the base definition only when that base has a column heading, and otherwise
        /// keeps the definition as given.
        /// </summary>
        static IAttributeDefinition GetMostGeneralAttributeDefinition(IAttributeDefinition def)
        {
            return DoesBaseHaveColumnHeading(def) ? def.Base : def;
        }

        static bool DoesBaseHaveColumnHeading(IAttributeDefinition def)
        {
            return def.Base != null && ColumnNameService.HasColumnHeading(def.Base.AssetType, def.Base.Name);
        }

        public static AttributeSelection HiddenCustomTypes {
            get {
                // Read from the current user's profile on each access, so every user sees their
                // own list.
                return new AttributeSelection(Global.CurrentUserProfile["SelectionLists/HiddenCustomTypes"].Value, Global.MetaModel);
            }
        }

        #endregion

        #region Generic Helpers
        /// <summary>
        /// Null or empty input returns def. Any other input goes to bool.Parse, which accepts
        /// "true" and "False" in any case but throws FormatException for "1" or "yes".
        /// </summary>
        public static bool ToBool(string v, bool def) {
            return string.IsNullOrEmpty(v) == false ? bool.Parse(v) : def;
        }

        /// <summary>
        /// The name attribute wins over the short name. The method throws when the asset type
        /// defines neither attribute or the asset has neither loaded.
        /// </summary>
        public static string GetAssetName(Asset a) {
            IAttribute name = null;
            IAttribute shortname = null;

            if(a.AssetType.NameAttribute != null)
                name = a.GetAttribute(a.AssetType.NameAttribute);
            if(a.AssetType.ShortNameAttribute != null)
                shortname = a.GetAttribute(a.AssetType.ShortNameAttribute);

            if(name != null)
                return name.Value.ToString();
            if(shortname != null)
                return shortname.Value.ToString();

            throw new InvalidOperationException("Cannot find Asset name for " + a.Oid.Token);
        }

        public static Oid GetPrimaryScopeContext() {
            return Global.ContextManager.PrimaryScopeContext;
        }

        public static string ControlContent(Control c) {
            StringWriter sw = new StringWriter();
            // The control renders through the custom writer into the StringWriter. A
            // StringWriter's buffer can still be read after the wrapping writer is disposed.
            using(HtmlTextWriter htmlwriter = new V1HtmlTextWriter(sw)) {
                c.RenderControl(htmlwriter);
            }
            return sw.ToString();
        }

        public static bool IsAssetReadOnly(Asset a) {
            // An asset is read-only when it is view-only, when it is saved and its read-only flag
            // is true, or when its Oid carries a moment. The flag is not consulted for new assets.
            return  a.IsViewOnly || (((a.IsNewAsset == false) && a.AssetType.ReadOnlyAttribute != null
                       && IsTrue(a.GetAttribute(a.AssetType.ReadOnlyAttribute)))
                    || a.Oid.HasMoment);
        }

        /// <summary>
        /// Quick close is disabled only when the asset is required-at-close and also has at least
        /// one important field. Either condition alone leaves it enabled.
        /// </summary>
        public static bool IsQuickCloseEnabled(Asset a) {
            var requiresAtClose = GridGadgetHelper.IsRequiredAtClose(a);
            var hasImportantFields = ImportantFieldsAttributeDefinitions(a).Any();
            return !(requiresAtClose && hasImportantFields);
        }

        public static bool IsAttributeReadOnly(IAttributeDefinition attrDef, Asset asset) {
            // A multivalue attribute stays editable on new or open assets. On a closed asset it
            // locks only once it already holds at least one value.
            if(attrDef.IsMultivalue) {
                if(asset.IsNewAsset || !IsAssetClosed(asset))
                    return false;

                var list = asset.GetAttributeValues(attrDef);
                return list != null && list.Count > 0;
            }
            object obj;
            asset.TryGetAttributeValue(attrDef, out obj);
            return IsAttributeReadOnly(obj, asset);
        }

        /// <summary>
        /// The order of checks matters. New or open assets are always editable. On a closed asset,
        /// any bool is locked, even false. Null, DBNull, an empty string, a string that parses to
        /// the null Oid and a null Oid stay editable. Any other value is locked, for example a
        /// non-null Oid token string.
        /// </summary>
        public static bool IsAttributeReadOnly(object value, Asset asset)
        {
            if (asset.IsNewAsset)
            {
                return false;
            }
            else if (!IsAssetClosed(asset))
            {
                return false;
            }
            else if (value is bool)
            {
                return true;
            }
            else if (value == null)
            {
                return false;
            }
            else if (value is string)
            {
                if(string.IsNullOrEmpty(value.ToString()))
                    return false;
                Oid outOid;
                if (Oid.TryFromToken(value.ToString(), Locator.Resolve<IMetaModel>(), out outOid) && outOid.IsNull)
                    return false;

                return true;
            }
            else if (value is DBNull)
            {
                return false;
            }
            else if (value is Oid && ((Oid)value).IsNull)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static bool IsReadOnly(this Asset asset) {
            return IsAssetReadOnly(asset);
        }

        public static bool GetInactiveAttributeDefinition(this IAssetType assetType, out IAttributeDefinition def) {
            // "IsInactive" is tried first, and "Inactive" only when that lookup fails.
            return assetType.TryGetAttributeDefinition("IsInactive", out def) || assetType.TryGetAttributeDefinition("Inactive", out def);
        }

        public static bool GetDeletedAttributeDefinition(this IAssetType assetType, out IAttributeDefinition def) {
            return assetType.TryGetAttributeDefinition("IsDeleted", out def);
        }

        public static bool IsAssetClosed(Asset asset) {
            IAttributeDefinition inatt;
            // An asset counts as closed only when its type has an inactive attribute and that
            // attribute is true on the asset.
            return asset.AssetType.GetInactiveAttributeDefinition(out inatt) && IsTrue(asset.GetAttribute(inatt));
        }

        private static bool IsTrue(IAttribute boolAttribute)
        {
            // A missing attribute counts as false. A present attribute's Value is cast to bool, so
            // a non-bool value throws InvalidCastException.
            return boolAttribute != null && ((bool)boolAttribute.Value);
        }

        public static bool IsAssetDeleted(Asset asset) {
            IAttributeDefinition delatt;
            return asset.AssetType.GetDeletedAttributeDefinition(out delatt) && IsTrue(asset.GetAttribute(delatt));
        }

        public static bool IsDeleted(this Asset asset) {
            return IsAssetDeleted(asset);
        }

        public static bool IsClosed(this Asset asset) {
            return IsAssetClosed(asset);
        }

        /// <summary>
        /// Undeletable only when the type offers an "Undelete" operation and that operation's
        /// validator attribute is true on this asset.
        /// </summary>
        public static bool IsUndeletable(this Asset asset)
        {
            IOperation op;
            if (!asset.AssetType.TryGetOperation("Undelete", out op))
                return false;
            var validatorAttrDef = op.ValidatorAttribute;
            var validatorAttrValue = asset.GetAttribute(validatorAttrDef);
            return IsTrue(validatorAttrValue);
        }

        public static bool IsTrue(this Asset asset, string attributeName)
        {
            return Helper.IsTrue(asset.GetAttribute(attributeName));
        }


        public static bool IsRelatedAssetClosed(IAttribute rel) {
            // Only a relation holding a non-null Oid is checked. The companion is named after the
            // relation: for "Status", "Status.IsInactive" is tried, then "Status.Inactive", on the
            // relation's declaring type, and its value is read from the owning asset.
            if(rel == null || (rel.Value as Oid) == null || ((Oid)rel.Value).IsNull)
                return false; // no relation value to check
            IAttributeDefinition inatt;
            var name = rel.Definition.Name;
            var assetType = rel.Definition.AssetType;
            return (assetType.TryGetAttributeDefinition(name + ".IsInactive", out inatt) || assetType.TryGetAttributeDefinition(name + ".Inactive", out inatt))
                        && IsTrue(rel.Asset.GetAttribute(inatt)); // relation exists and .Inactive is true
        }

        public static bool IsRelatedAssetDeleted(IAttribute rel)
        {
            // Works like IsRelatedAssetClosed but knows a single companion name,
            // "<relation>.IsDeleted".
            if (rel == null || (rel.Value as Oid) == null || ((Oid)rel.Value).IsNull)
                return false; // no relation value to check
            IAttributeDefinition inatt;
            var name = rel.Definition.Name;
            var assetType = rel.Definition.AssetType;
            return assetType.TryGetAttributeDefinition(name + ".IsDeleted", out inatt) && IsTrue(rel.Asset.GetAttribute(inatt));
        }


        public static bool AttributeHasValue(Asset asset, IAttributeDefinition def) {
            return HasValue(asset.GetAttribute(def));
        }

        public static bool HasValue(IAttribute attrib) {
            if(attrib == null)
                return false;
            // A multivalue attribute has a value when it holds at least one entry. A single value
            // counts as empty when it is DB.Null or a null Oid.
            if(attrib.Definition.IsMultivalue) {
                return attrib.Values.Count > 0;
            }
            if(attrib.Value == DB.Null)
                return false;
            if(attrib.Value is Oid && ((Oid)attrib.Value).IsNull)
                return false;
            return true;
        }

        // a mvdd attribute value is a list of Oids for the primary attribute
        // this creates an asset list, with some additional values
        // these additional values are the missing attributes of the primary assets
        // they come from the Related.ATTR attributes
        public static AssetList BuildRelatedValuesList(IAttributeDefinition def, Asset asset) {
            var list = new List<Asset>();
            // Returns an empty list when the attribute isn't loaded on the asset.
            var vals = asset.GetAttribute(def)?.Values;
            if(vals == null) {
                return new AssetList(list);
            }
            // Creates one asset per Oid in the original order. Companion values are later matched
            // to these assets by index, so the order must not change.
            foreach(Oid val in asset.GetAttribute(def).Values) {
                list.Add(new StandardAsset(val));
            }
            var missingatts = GetRelatedValuesNeededAttributes(def);
            foreach(var att in missingatts) {
                var attr = asset.GetAttribute(att);
                if(attr == null) {
                    throw new Exception("MultiValueDropDown Asset Missing Definition: " + att.Token);
                }
                // Every companion must supply exactly one value per primary Oid. For example,
                // three owners with only two loaded names throw here.
                if(attr.Values.Count != list.Count) {
                    throw new Exception("MultiValueDropDown Attribute Count mismatch!");
                }
                for(int i = 0; i < attr.Values.Count; i++) {
                    // Each value is loaded under the RelatedAttribute of the companion, which is
                    // the attribute on the related type, so the built asset looks as if it had
                    // been read directly.
                    list[i].LoadAttribute(att.RelatedAttribute, attr.Values[i]);
                }
            }


            // Duplicates are dropped only after loading, so the index alignment above holds.
            // Distinct keeps the first asset for each Oid.
            var dedupeed = list.Distinct(new DuplicateAssetRemover());
            return new AssetList(dedupeed);
        }

        // Related value lists may contain the same asset more than once; duplicates are removed by Oid
        private class DuplicateAssetRemover : IEqualityComparer<Asset>
        {
            public bool Equals(Asset x, Asset y)
            {
                return x.Oid == y.Oid;
            }

            public int GetHashCode(Asset asset)
            {
                return asset.Oid.GetHashCode();
            }
        }

        /// <summary>
        /// Companion names are the primary attribute name, a dot and the related type's attribute
        /// name. For primary "Owners" and related name attribute "Name", this gives "Owners.Name".
        /// </summary>
        public static AttributeSelection GetRelatedValuesNeededAttributes(IAttributeDefinition primaryAttribute) {
            var rootType = primaryAttribute.AssetType;
            var mvType = primaryAttribute.RelatedAssetType;

            var namePrefix = primaryAttribute.Name + ".";
            var attrSelection = new AttributeSelection();

            IAttributeDefinition attdef;
            IAttributeDefinition def;

            // The name and short-name companions are optional and are added only when the root
            // type defines them.
            if(mvType.NameAttribute != null && rootType.TryGetAttributeDefinition(namePrefix + mvType.NameAttribute.Name, out attdef))
                attrSelection.Add(attdef);

            if (mvType.ShortNameAttribute != null && rootType.TryGetAttributeDefinition(namePrefix + mvType.ShortNameAttribute.Name, out attdef))
                attrSelection.Add(attdef);

            // The inactive and deleted companions use GetAttributeDefinition, so once the related
            // type has such an attribute, the root type is expected to define the matching
            // companion.
            if (mvType.GetInactiveAttributeDefinition(out def) == true)
                attrSelection.Add(rootType.GetAttributeDefinition(namePrefix + def.Name));

            if (mvType.GetDeletedAttributeDefinition(out def) == true)
                attrSelection.Add(rootType.GetAttributeDefinition(namePrefix + def.Name));

            return attrSelection;
        }

        private static readonly Regex _rxInvalidCss = new Regex(@"[^A-Za-z0-9_]", RegexOptions.Compiled);
        public static string CleanCssString(string input){
            // Replaces each disallowed character with an underscore instead of removing it, so
            // "Story:1005" becomes "Story_1005". Null becomes an empty string.
            return _rxInvalidCss.Replace(input ?? string.Empty, "_");
        }

        public static bool CanUpdateRelation(Asset asset, IAttributeDefinition def) {
            // The security-scope value is cast straight to Oid. A null scope denies the update,
            // and otherwise the effective rights on the scope must include every update right of
            // the type.
            var scope = (Oid)asset.GetAttribute(def.AssetType.SecurityScopeRelation).Value;
            return scope.IsNull == false && Global.Services.GetEffectiveRights(scope).HasAll(def.AssetType.ActualUpdateRights);
        }

        public static Oid ResolveContextOid(string path) {
            if(path != null) {
                // TrimStart removes all leading slashes, so "/Context/AssetContext" and
                // "Context/AssetContext" resolve the same way.
                switch(path.TrimStart(new[] {'/'})) {//MVC paths will start with a slash, remove it
                    case "Context/AssetContext":
                        return Global.ContextManager.AssetContext;
                    case "Context/PrimaryScopeContext":
                        return Global.ContextManager.PrimaryScopeContext;
                    case "Context/DefaultScope":
                        return Global.ContextManager.DefaultScope;
                    case "Context/MemberContext":
                        return Global.ContextManager.MemberContext;
                    case "Context/CustomListContextOid":
                        return Global.ContextManager.CustomListContextOid;
                    case "Context/TeamRoomContext":
                        return Global.ContextManager.RoomContext;
                    case "Context/ScheduleContext":
                        return Global.ContextManager.ScheduleContext;
                }
            }
            // Null and unrecognised paths both end here with NotSupportedException.
            throw new NotSupportedException("Resolve Context Oid called with invalid path: " + path);
        }

        public static OidCollection ResolveContextOidCollection(string path) {
            // Unlike ResolveContextOid, a null path is not checked here, so it fails at TrimStart
            // with NullReferenceException instead of NotSupportedException.
            switch(path.TrimStart(new[] {'/'})) {//MVC paths will start with a slash, remove it
                case "Context/AssetListContext":        return Global.ContextManager.AssetListContext;
                case "Context/Bubble":                  return Global.ContextManager.Bubble;
                case "Context/ScopeContext":            return Global.ContextManager.ScopeContext;
                case "Context/VisibleScopes":           return Global.ContextManager.VisibleScopes;
                case "Context/TeamRoomContext":
                    var roomService = Locator.Resolve<ITeamRoomService>();
                    var c = new OidCollection();
                    c.Add(Global.ContextManager.Team);
                    // Always yields two entries, the team first and then the current iteration. In
                    // Kanban mode the iteration is Oid.Null, so the second position is still
                    // filled.
                    c.Add(roomService.IsKanban ? Oid.Null : roomService.CurrentIteration);
                    return c;
                case "Context/AssetContext":
                    var d = new OidCollection();
                    d.Add(Global.ContextManager.AssetContext);
                    return d;
                case "Context/PrimaryScopeContext":     var b = new OidCollection(); b.Add(Global.ContextManager.PrimaryScopeContext); return b;
                case "Context/MemberContext":           var e = new OidCollection(); e.Add(Global.ContextManager.MemberContext); return e;
                case "Context/CustomListContextOid":    var f = new OidCollection(); f.Add(Global.ContextManager.CustomListContextOid); return f;
                case "Context/ScopeLabelContext":       var g = new OidCollection(); g.Add(Global.ContextManager.ScopeLabelContext); return g;
                case "Context/ScheduleContext":         var h = new OidCollection(); h.Add(Global.ContextManager.ScheduleContext); return h;
                // Each of these cases returns a one-element collection holding a fixed asset-type
                // token, parsed through the meta-model.
                case "Context/StoryAssetType":          var i = new OidCollection(); i.Add("AssetType:-5041".ToOid()); return i;
                case "Context/DefectAssetType":         var j = new OidCollection(); j.Add("AssetType:-5042".ToOid()); return j;
                case "Context/EpicAssetType":           var k = new OidCollection(); k.Add("AssetType:-6231".ToOid()); return k;
                case "Context/ScopeAssetType":          var l = new OidCollection(); l.Add("AssetType:-5034".ToOid()); return l;
                case "Context/TestSetAssetType":        var m = new OidCollection(); m.Add("AssetType:-6084".ToOid()); return m;
                default:
                    throw new NotSupportedException("Resolve Context Oid Collection called with invalid path: " + path);
            }
        }

        /// <summary>
        /// A missing, empty or unparseable profile value leaves e set to def.
        /// </summary>
        public static void ProfileEnum<T>(IProfile profile, string name, out T e, T def = default(T)) {
            Helper.ToEnum(profile[name].Value, out e, def);
        }

        internal static void ToEnum<T>(string v, out T e, T def) {
            e = ToEnum(v, def);
        }

        internal static T ToEnum<T>(string v, T def) {
            if(string.IsNullOrEmpty(v) == false) {
                try {
                    // Enum.Parse matches case-sensitively. It also accepts numeric strings such as
                    // "2", even when no member has that value, and comma-separated names.
                    return (T)Enum.Parse(typeof(T), v);
                } catch {
                    // swallow and return default
                }
            }
            return def;
        }
        #endregion

        /// <summary>
        /// Calls to this method, and the evaluation of their arguments, are compiled in only where
        /// DEPRECATEWARNINGS is defined. Where they are compiled in, the formatted message is
        /// thrown as an exception.
        /// </summary>
        [System.Diagnostics.Conditional("DEPRECATEWARNINGS")]
        public static void DeprecateWarning(string msg, params object[] args) {
            throw new Exception(string.Format(msg, args));
        }

        internal static IEnumerable<IColumnManagerColumn> SpliceColumns(IEnumerable<IColumnManagerColumn> possiblelist, SharedKeyList keys) {
            // Runs lazily and yields each candidate column at most once, in the order of
            // possiblelist. The key list is enumerated again for every column.
            foreach(var con in possiblelist) {
                foreach(SharedKey key in keys) {
                    if(con.SharesKey(key)) {
                        yield return con;
                        // if this column shares any keys with any possible column
                        //  return it and break out of the key loop
                        break;
                    }
                }
            }
        }

        internal static Type ResolveSettingsType(Type type) {
            // Inherited SettingsAttributes count too. The first one found names the settings type,
            // and NullSettings is used when there is none.
            var attributes = type.GetCustomAttributes(typeof(SettingsAttribute), true);
            return attributes.Length > 0 ? ((SettingsAttribute)attributes[0]).Type : typeof(NullSettings);
        }
        public static void AddCssTagClasses(IClassable c, IAttribute attrib) {
            if(attrib == null)
                throw new Exception("Asset missing CssTagAttribute ");
            // With no values, the class is built from the null Oid token, so elements without tags
            // still get a predictable class.
            if(attrib.Values.Count == 0)
                c.AddClass(CleanCssString(Oid.Null.Token));

            foreach(var val in attrib.Values) {
                c.AddClass(CleanCssString(val.ToString()));
            }
        }

        public static void AddCssTagClasses(IClassable c, Asset asset, IAttributeDefinition csstagdef) {
            // A null tag definition means there is nothing to add, so this is a silent no-op. The
            // other overload throws instead when the attribute itself is missing.
            if(csstagdef == null)
                return;
            AddCssTagClasses(c, asset.GetAttribute(csstagdef));
        }

        /// <summary>
        /// Covers every concrete type of the query type. It keeps Text and LongText definitions
        /// that have a column name, and maps inherited copies to their base definition.
        /// </summary>
        public static AttributeSelection GetTextAttributes(IAssetType queryAssetType) {
            var attDefsToDisplay = new AssetTypeSelection(queryAssetType.ConcreteAssetTypes);
            var columnNameService = Locator.Resolve<IColumnNameService>();
            var sel = new AttributeSelection();
            
            foreach (IAssetType type in attDefsToDisplay) {
                foreach (IAttributeDefinition def in type.GetAllAttributeDefinitions()) {
                    if (columnNameService.HasName(def)) {
                        if (def.AttributeType == AttributeType.Text || def.AttributeType == AttributeType.LongText) {
                            sel.Add(def.Base ?? def);
                        }
                    }
                }
            }
            return sel;

        }

        public static bool IsAccessRestricted(Asset asset, IAttributeDefinition attributeDefinition)
        {
            // Only definitions with a loaded "<name>.@Any" companion can be restricted. The
            // relation value must be the null Oid while @Any is true.
            if (asset.TryGetAttributeValue(attributeDefinition.Name + ".@Any", out var accessAny))
            {
                var accessType = (Oid)asset.GetAttributeValue(attributeDefinition);
                return accessType == Oid.Null && (bool)accessAny;
            }
            return false;
        }

        public static IAttributeDefinition SchemeRelation(IAssetType assetType)
        {
            // Returns the "<scope relation>.Scheme" definition, or null for types without a scope
            // relation. For scope relation "Scope", this is "Scope.Scheme".
            return assetType.ScopeRelation != null ? assetType.GetAttributeDefinition(assetType.ScopeRelation.Name + ".Scheme") : null;
        }

        public static IAttributeDefinition RequiredAtCloseAttribute(IAssetType assetType)
        {
            // Follows the same path pattern one step further, for example
            // "Scope.Scheme.IsRequiredAtClose".
            return assetType.ScopeRelation != null ? assetType.GetAttributeDefinition(assetType.ScopeRelation.Name + ".Scheme.IsRequiredAtClose") : null;
        }

        public static IAttributeDefinition ImportantFieldsAttribute(IAssetType assetType)
        {
            return assetType.ScopeRelation != null ? assetType.GetAttributeDefinition(assetType.ScopeRelation.Name + ".Scheme.ImportantFields") : null;
        }

        public static IEnumerable<IAttributeDefinition> ImportantFieldsAttributeDefinitions(Asset asset)
        {
            // Reads the scheme's important-field tokens from the asset and resolves each one.
            // Unknown tokens are dropped, and so are definitions that fail CanBeImportant or
            // belong to a type the asset is not. The sequence is evaluated lazily.
            return asset.GetAttributeValues(ImportantFieldsAttribute(asset.AssetType)).Cast<string>().Select(token =>
                    {
                        Global.MetaModel.TryGetAttributeDefinition(token, out var attributeDefinition);
                        return attributeDefinition;
                    }).Where(def => def != null
                        && CanBeImportant(def)
                        && asset.AssetType.Is(def?.AssetType));
        }

        public static bool IsImportant(Asset asset, IAttributeDefinition attrdef)
        {
            // Checks the raw token list without the CanBeImportant filter, so a listed token
            // counts even when ImportantFieldsAttributeDefinitions would drop it.
            if (ImportantFieldsAttribute(asset.AssetType) != null && attrdef != null)
            {
                var importantList = asset.GetAttributeValues(ImportantFieldsAttribute(asset.AssetType));
                return importantList.Contains(attrdef.Token);
            }
            return false;
        }

        public static string GetDescriptionText(IColumnManagerColumn column)
        {
            if (column == null)
            {
                return string.Empty;
            }

            var description = column.Description;
            // The description goes through the localizer. A result identical to the input is taken
            // to mean no translation exists, and the method then returns an empty string.
            var resolved = ServiceLocator.Locator.Resolve<ElviRa.Localization.ILocalizerResolver>().Resolve(description);

            if (resolved == description)
            {
                return string.Empty;
            }

            return resolved;
        }

        /// <summary>
        /// Lists the non-custom or canned multivalue relations that may still be marked important.
        /// CanBeImportant compares attribute tokens against it exactly.
        /// </summary>
        private static readonly string[] _multivalueImportantAllowList = new[] { "Defect.Owners",
            "Epic.Owners",
            "PrimaryWorkitem.Owners",
            "RegressionTest.Owners",
            "Story.Owners",
            "Task.Owners",
            "Test.Owners",
            "TestSet.Owners",
            "Theme.Owners",
            "Workitem.Owners",
            "Epic.StrategicThemes"
        };

        public static bool CanBeImportant(IAttributeDefinition attrdef)
        {
            // Read-only attributes are never important. Types without a scope relation are
            // excluded, except the type whose token is "Scope".
            if (attrdef.IsReadOnly || (attrdef.AssetType.ScopeRelation == null && attrdef.AssetType.Token != "Scope"))
            {
                return false;
            }

            // A multivalue relation that is custom and not canned is allowed. A system or canned
            // one needs an entry in the allow list. Every other attribute that reaches this point
            // is allowed.
            if (attrdef.IsMultivalue && attrdef.AttributeType == AttributeType.Relation)
            {
                if (attrdef.IsCustom == false || attrdef.IsCanned)
                {
                    return _multivalueImportantAllowList.Contains(attrdef.Token);
                }
            }
            return true;
        }

        public static bool IsRequiredAtCloseEnabled(Asset asset)
        {
            return GridGadgetHelper.IsRequiredAtClose(asset);
        }

        public static IDictionary<string, Scheme> AssetsByScheme(Asset asset, Oid scope) {
            var assetType = asset.AssetType;
            // An explicit scope argument wins over the asset's own scope relation value.
            var scopeOid = scope ?? asset.GetAttributeValueOrDefault<Oid>(assetType.ScopeRelation, Oid.Null);
            object scheme;
            // A scheme that can't be read from the asset falls back to Oid.Null, and ToOid accepts
            // both Oid and token-string values.
            scheme = asset.TryGetAttributeValue(assetType.ScopeRelation.Name + ".Scheme", out scheme) ? scheme : Oid.Null;
            // A missing scope or scheme gives an empty dictionary.
            if(scopeOid.IsNull || Helper.ToOid(scheme).IsNull) return new Dictionary<string, Scheme>();
            var dictionary = new Dictionary<string, Scheme>();
            var tokenID = Helper.ToOid(scheme).Token;
            // The single entry is keyed by the scheme token and lists only this asset as related.
            // The IsRequiredAtClose value is cast directly to bool.
            dictionary[tokenID] = new Scheme {
                OidToken = Helper.ToOid(scheme).Token,
                ImportantFields = asset.GetAttributeValues(assetType.ScopeRelation.Name + ".Scheme.ImportantFields").Cast<string>(),
                IsRequiredAtClose = (bool)asset.GetAttributeValue(assetType.ScopeRelation.Name + ".Scheme.IsRequiredAtClose"),
                RelatedOidTokens = new List<string> {asset.Oid.Token}
            };
            return dictionary;
        }
        
        public static bool CheckRequiredFieldsForChildAsset(IAssetType parentAssetType)
        {
            // True when the parent type Is the "PrimaryWorkitem" asset type from the global
            // meta-model.
            return parentAssetType.Is(Global.MetaModel.GetAssetType("PrimaryWorkitem"));
        }
    }
}
