/*
 * Holds board WIP limits, each tying an Oid token to a number. Limits are grouped in buckets keyed
 * by a relation attribute definition, or, when none is given, by the asset type derived from the
 * Oid token. Settings come from a semicolon-separated text form or Add calls, are read per
 * relation with a fallback to its related asset type, and are written as JSON key token to bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Gadgets.StoryBoard {
    [Serializable]
    public class WipLimit {
        public string Oid { get; set; }
        public int Limit { get; set; }
    }

    public class WipLimits : List<WipLimit>, IJsonSerializable {
        public void Serialize(JsonWriter writer) {
            writer.StartObject();

            foreach(WipLimit pair in this) {
                writer.Write(pair.Oid, pair.Limit);
            }

            writer.FinishObject();
        }

        /// <summary>
        /// Returns the first limit with the Oid's token, or null.
        /// </summary>
        public WipLimit Get(Oid oid) {
            return this.FirstOrDefault(wipLimit => wipLimit.Oid == oid.Token);
        }
    }

    public class WipLimitSettings : IJsonSerializable {
        private readonly IDictionary<object, WipLimits> _wipLimitsLookup;

        public WipLimitSettings() : this(new Dictionary<object, WipLimits>()) {}

        /// <summary>
        /// Copies the lookup but shares the WipLimits buckets, so adding to an existing key in the
        /// copy also changes the original's bucket.
        /// </summary>
        public WipLimitSettings(WipLimitSettings copyFrom)
            : this(new Dictionary<object, WipLimits>(copyFrom._wipLimitsLookup)) {}

        private WipLimitSettings(IDictionary<object, WipLimits> wipLimitsLookup) {
            _wipLimitsLookup = wipLimitsLookup;
        }

        private class WipLimitSyntaxNode {
            public string OidToken { get; set; }
            public string Limit { get; set; }
            public string RelationToken { get; set; }
        }

        /// <summary>
        /// Looks up by relation, then by its related asset type; a miss returns a new empty bucket
        /// that is not stored.
        /// </summary>
        public WipLimits Get(IAttributeDefinition relation) {
            WipLimits limits;
            if(!_wipLimitsLookup.TryGetValue(relation, out limits))
                if(!_wipLimitsLookup.TryGetValue(relation.RelatedAssetType, out limits))
                    limits = new WipLimits();

            return limits;
        }

        public IDictionary<string, WipLimits> Get() {
            var result = new Dictionary<string, WipLimits>();
            _wipLimitsLookup.ForEach(wip => result.Add(wip.Key.ToString(), wip.Value));
            return result;
        }

        public void Add(Oid oid, int limit, IAttributeDefinition relation) {
            var wipLimit = new WipLimit { Limit = limit, Oid = oid.Token };

            WipLimits wipLimits = GetWipLimitsFor(wipLimit, relation);
            wipLimits.Add(wipLimit);
        }

        private WipLimits GetWipLimitsFor(WipLimit wipLimit, IAttributeDefinition relation) {
            // A null relation keys the bucket by the Oid token's asset type, which Get reaches
            // only through a relation with that related type.
            var lookupKey = relation ?? (object)Helper.ToAssetType(wipLimit.Oid);

            WipLimits wipLimits;
            if(!_wipLimitsLookup.TryGetValue(lookupKey, out wipLimits))
                _wipLimitsLookup.Add(lookupKey, wipLimits = new WipLimits());

            return wipLimits;
        }

        public void Add(string oidToken, string limit, string relation, IMetaModel meta) {
            int parsedLimit;
            bool parsedLimitSuccessfully = int.TryParse(limit, out parsedLimit);
            // A limit that is not an integer, including a missing one, skips the entry.
            if(!parsedLimitSuccessfully)
                return;

            Oid oid = Oid.FromToken(oidToken, meta);

            IAttributeDefinition attributeDefinition = null;
            // If the relation name does not resolve, the definition stays null and the limit is
            // filed under the asset type.
            if(relation.HasValue())
                meta.TryGetAttributeDefinition(relation, out attributeDefinition);

            Add(oid, parsedLimit, attributeDefinition);
        }

        public void Clear(IAttributeDefinition relation) {
            // Removes only the relation's own bucket; a bucket keyed by its asset type stays.
            _wipLimitsLookup.Remove(relation);
        }

        /// <summary>
        /// Whole buckets are replaced per key, not merged limit by limit, and the delta's bucket
        /// objects are shared.
        /// </summary>
        public void Merge(WipLimitSettings wipLimitSettingsDelta) {
            if (wipLimitSettingsDelta == null) {
                return;
            }
            foreach (var kv in wipLimitSettingsDelta._wipLimitsLookup) {
                _wipLimitsLookup[kv.Key] = kv.Value;
            }
        }

        private static WipLimitSyntaxNode ParseWipLimit(string token) {
            var node = new WipLimitSyntaxNode();
            // Each entry is oid=limit=relation. Example: "X=5=R" gives limit 5 for X under
            // relation R, "X=5" files it under X's asset type, and the empty entry left by a
            // trailing ';' has no limit and is skipped.
            var values = token.Split('=');
            if(values.Length > 0) node.OidToken = values[0];
            if(values.Length > 1) node.Limit = values[1];
            if(values.Length > 2) node.RelationToken = values[2];
            return node;
        }

        public static WipLimitSettings FromToken(string wipLimitsText, IMetaModel meta) {
            var wipLimitSettings = new WipLimitSettings();

            foreach (var node in ParseWipLimits(wipLimitsText)) {
                var limit = node.Limit;
                var relation = node.RelationToken;
                var oid = node.OidToken;
                wipLimitSettings.Add(oid, limit, relation, meta);
            }

            return wipLimitSettings;
        }

        private static IEnumerable<WipLimitSyntaxNode> ParseWipLimits(string text) {
            if(string.IsNullOrEmpty(text)) {
                return Enumerable.Empty<WipLimitSyntaxNode>();
            }

            var tokens = text.Split(';');
            return tokens.Select(token => ParseWipLimit(token));
        }

        public IDictionary<object, WipLimits> WipLimits {
            get { return _wipLimitsLookup; }
        }

        public void Serialize(JsonWriter writer) {
            writer.StartObject();

            foreach (var limit in WipLimits) {
                var key = limit.Key is IAttributeDefinition
                    ? (limit.Key as IAttributeDefinition).Token
                    : (limit.Key as IAssetType).Token;
                writer.Write(key, limit.Value as IJsonSerializable);
            }

            writer.FinishObject();
        }

        public void Init(IAttributeDefinition relation) {
            // With the dictionary the constructors create, an existing bucket for the relation
            // makes this throw.
            _wipLimitsLookup.Add(relation, new WipLimits());
        }
    }
}
