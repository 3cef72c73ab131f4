/*
 * Builds the option lists and selected values that filter drop-downs hand to the client.
 * GetLookupValueInfos flattens asset trees depth first into options with parent links, levels and
 * an "A > B >" lineage label, optionally led by a localized unassigned option. The GetValue
 * overloads match a comma-separated stored value against the options of a drop-down, a state list,
 * an asset-type list or a given list. GetRelationValuesAndSanitizeResolver does the same for asset
 * keys, getting names through the IGetDisplayName service from the locator, and prunes keys that
 * no longer resolve.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Filters {
    public class LookupValueInfo {

        /// <summary>
        /// Tokens of the direct children only; null, not empty, when the asset's Children is null.
        /// </summary>
        public IEnumerable<string> children { get; }
        public string id { get; }
        public string label { get; }
        /// <summary>
        /// Ancestor labels, each followed by " &gt;": a grandchild of "Root" through "Mid" gets
        /// "Root &gt; Mid &gt;", and a top-level asset gets null.
        /// </summary>
        public string hierarchicalLabel { get; set; }
        public string parent { get; set; }
        public int level { get; set; }
        public bool isValueRequired { get; set; }
        /// <summary>
        /// True for options given by the code itself rather than read from assets.
        /// </summary>
        public bool isSeed { get; }

        public LookupValueInfo(
            string id,
            string label,
            IEnumerable<string> children = null,
            string hierarchicalLabel = null,
            string parent = null,
            int level = 0,
            bool isValueRequired = true,
            bool isSeed = false) {

            this.id = id;
            this.label = label;
            this.children = children;
            this.hierarchicalLabel = hierarchicalLabel;
            this.parent = parent;
            this.level = level;
            this.isValueRequired = isValueRequired;
            this.isSeed = isSeed;
        }

        /// <summary>
        /// Null assets give null, and an empty list gives an empty sequence even with showNone set.
        /// Otherwise the unassigned option, using the null key's token, comes first, followed by
        /// each asset and its descendants in pre-order.
        /// </summary>
        public static IEnumerable<LookupValueInfo> GetLookupValueInfos(
            bool showNone,
            AssetList assets,
            ILocalizer localizer) {

            if(assets == null) { return null; }
            if(!assets.Any()) { return Enumerable.Empty<LookupValueInfo>(); }

            var output = new List<LookupValueInfo>();

            if(showNone) {
                output.Add(new LookupValueInfo((Oid.Null).Token, localizer.Resolve("AssetLookup'Name'Filter'Unassigned"), isValueRequired: true));
            }

            // Each top-level asset starts its own subtree with no lineage, no parent and level 0.
            var list = assets.SelectMany(a =>
                AddSelfAndRecursivelyAddChildren(a)
            );

            output.AddRange(list);

            return output;
        }

        /// <summary>
        /// Yields the asset first and then each child's whole subtree, so a parent always comes
        /// before its descendants and level grows by one per generation.
        /// </summary>
        protected static IEnumerable<LookupValueInfo> AddSelfAndRecursivelyAddChildren(
            Asset asset,
            string lineage = null,
            string parent = null,
            int level = 0) {

            // A null Children collection is walked as empty here, while the children field above
            // keeps it as null.
            IEnumerable<Asset> children = asset.Children ?? Enumerable.Empty<Asset>();
            var myself = new LookupValueInfo(
                asset.Oid.Token,
                AssetDisplayNameHelper.GetValue(asset),
                asset.Children?.Select(childAsset => childAsset.Oid.Token),
                hierarchicalLabel: lineage,
                parent: parent,
                level: level);
            // At the top, the label alone starts the lineage. Deeper, the parent lineage and the
            // label are joined: "Root >" with "Mid" gives "Root > Mid", and the suffix makes it
            // "Root > Mid >".
            string childLineage = lineage == null ? myself.label : (lineage + " " + myself.label).Trim();
            childLineage += " >";

            return Enumerable.Empty<LookupValueInfo>()
                .Concat(new[] { myself })
                .Concat(
                    children
                        .SelectMany(a =>
                            AddSelfAndRecursivelyAddChildren(
                                a,
                                childLineage,
                                parent: myself.id,
                                level: myself.level + 1
                            )
                        )
                );
        }

        /// <summary>
        /// Returns null when the saved value equals the default, or when no saved key still
        /// resolves to a name; in the second case the saved value is also reset. When only some
        /// keys resolve, the surviving keys are saved back. This saving keeps the leading negation
        /// prefix.
        /// </summary>
        public static LookupValueInfo[] GetRelationValuesAndSanitizeResolver(
            INameResolver nameResolver,
            IFilterResolver filterResolver,
            ILocalizer localizer) {

            string filterDefault = filterResolver.LoadDefaultValue();
            string filterValues = filterResolver.LoadValue();

            if(filterValues == filterDefault) { return null; }

            // The Length check keeps an empty value from being indexed. The prefix is stripped so
            // that only keys reach OidCollection.
            bool isNot = filterValues.Length > 0 && filterValues[0] == ClientRendererConfiguration.isNotPrefix;
            if(isNot) {
                filterValues = filterValues.Substring(1);
            }

            // Each parsed key becomes an option through GetOption, which returns null for keys
            // whose name comes back null; those are dropped.
            var filterKeys = new OidCollection(filterValues, nameResolver);
            var filterOptions = filterKeys
                .Select(oid => GetOption(oid, localizer))
                .Where(i => i != null)
                .ToArray();

            if(filterOptions.Length == 0) {
                filterResolver.ResetValue();
                return null;
            }

            // The counts differ only when keys were dropped. For example, three saved keys of
            // which two still resolve give two options, and those two tokens become the new saved
            // value.
            if(filterOptions.Length != filterKeys.Count) {
                var filteredFilterKeys = new OidCollection(filterOptions.Select(i => i.id), nameResolver);
                filterResolver.SaveValue((isNot ? ClientRendererConfiguration.isNotPrefix.ToString() : "") + filteredFilterKeys.Token);
            }

            return filterOptions;
        }

        /// <summary>
        /// Each comma part is matched by value against the renderer's items, with the localized
        /// item key as the label. Parts that match nothing are dropped, so the result can be empty.
        /// </summary>
        public static LookupValueInfo[] GetValue(
            string resolverValue,
            string resolverDefaultValue,
            BasicDropDown renderer,
            ILocalizer localizer) {

            if(resolverValue == resolverDefaultValue) { return null; }

            var options = renderer.Items.Select(item => new LookupValueInfo(item.Value, localizer.Resolve(item.Key), isValueRequired: true));

            var inputs = resolverValue.Split(',');
            var values = inputs
                .Select(val => GetOption(options, val))
                .Where(i => i != null);

            return values.ToArray();
        }

        /// <summary>
        /// The options are the renderer's key/value pairs, and the pair's value is used as the
        /// label without localizing.
        /// </summary>
        public static LookupValueInfo[] GetValue(
            string resolverValue,
            string resolverDefaultValue,
            AssetStateDropDown renderer,
            ILocalizer localizer) {

            if(resolverValue == resolverDefaultValue) { return null; }

            var options = renderer.Options.Select(keyPair => new LookupValueInfo(keyPair.Key, keyPair.Value, isValueRequired: true));

            var inputs = resolverValue.Split(',');
            var values = inputs
                .Select(val => GetOption(options, val))
                .Where(i => i != null);

            return values.ToArray();
        }

        /// <summary>
        /// The options are the renderer's asset types, keyed by token and labelled with the
        /// localized display name.
        /// </summary>
        public static LookupValueInfo[] GetValue(
            string resolverValue,
            string resolverDefaultValue,
            AssetType renderer,
            ILocalizer localizer) {

            if(resolverValue == resolverDefaultValue) { return null; }

            var options = renderer.AssetTypes.Select(assetType =>
                new LookupValueInfo(assetType.Token, localizer.Resolve(assetType.DisplayName), isValueRequired: true));

            var inputs = resolverValue.Split(',');
            var values = inputs
                .Select(val => GetOption(options, val))
                .Where(i => i != null);

            return values.ToArray();
        }

        /// <summary>
        /// The result follows the order of the stored parts, and a part listed twice yields its
        /// option twice.
        /// </summary>
        public static LookupValueInfo[] GetValue(string resolverValue, string resolverDefaultValue, IEnumerable<LookupValueInfo> opts) {
            if(resolverValue == resolverDefaultValue) { return null; }

            var inputs = resolverValue.Split(',');
            var values = inputs
                .Select(val => GetOption(opts, val))
                .Where(i => i != null);

            return values.ToArray();
        }

        /// <summary>
        /// The display-name service is resolved on every call. A null name gives null, which
        /// callers filter out.
        /// </summary>
        public static LookupValueInfo GetOption(Oid oid, ILocalizer localizer) {

            var gdn = Locator.Resolve<IGetDisplayName>();
            string assetName = gdn.GetAssetNameFromOid(oid, localizer);
            if(assetName == null) return null;

            return new LookupValueInfo(oid.Token, assetName, isValueRequired: true);
        }

        /// <summary>
        /// The reverse-polarity prefix is removed before the exact, case-sensitive id comparison. A
        /// prefixed part and the bare id therefore pick the same option, and the option keeps no
        /// trace of the prefix.
        /// </summary>
        private static LookupValueInfo GetOption(IEnumerable<LookupValueInfo> opts, string val) {
            if(!string.IsNullOrEmpty(val) && val[0] == FilterContextResolver.ReversePolarityPrefix) {
                val = val.Substring(1);
            }
            return opts.FirstOrDefault(o => o.id == val);
        }

        /// <summary>
        /// Behaves like DisplayNameGetter.GetAssetNameFromOid: the localized "Unassigned" for the
        /// null key, otherwise the lookup's out value, whatever the success flag.
        /// </summary>
        public static string GetAssetNameFromOid(Oid oid, ILocalizer localizer) {
            if(oid.IsNull) { return localizer.Resolve("Unassigned"); }
            Controls.Widget.TryGetAssetDisplayName(oid, out var assetName);
            return assetName;
        }
    }
}
