/*
 * Builds a MetaEvent for one stored event entry by reading the asset's attributes now and, if an
 * earlier version exists, just before, then diffing the two into MetaChange records.
 * GenerateMetaEvent drives the flow: it checks for a prior version, takes cached attribute chunks
 * for the asset type and reads one query per chunk. With a prior version, changed attributes are
 * found first, then their display-by and multivalue relation attributes are fetched for both
 * versions and merged in before the changes are built. Chunk lists are cached per asset type and
 * create-or-change kind, and the List asset type is resolved once, lazily.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.MetaStream {
    public class LegacyMetaEventHelper : BaseMetaEventHelper, IMetaEventHelper {
        private IAssetType _listAssetType;
        /// <summary>
        /// Cache keyed by asset type token plus "Created" or "Changed"; each entry is built once
        /// and reused for later events of that type.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<AttributeSelection>> _attrSelectionsChunks =
            new Dictionary<string, IEnumerable<AttributeSelection>>();

        /// <summary>
        /// Upper bound on single-valued attributes per retrieval query; defaults to 8 when the
        /// setting is absent.
        /// </summary>
        private readonly int maxAttrs = Configuration.GetInt("ElviRa.EventStore.MetaStream.MaxAttrs", 8);

        public LegacyMetaEventHelper(IMetaModel metaModel, IDataStore dataStore)
            : base(metaModel, dataStore) {}

        private IAssetType ListAssetType {
            get { return _listAssetType ?? (_listAssetType = (IAssetType) _metaModel.ResolveName("List")); }
        }

        /// <summary>
        /// Dotted paths and "Prior" never count as changes. With no old state every other key
        /// counts; a key present on only one side counts; absent on both does not; otherwise
        /// comparison strings decide.
        /// </summary>
        private bool AttrsDiffer(Dictionary<string, IAttribute> a, Dictionary<string, IAttribute> b, string key) {
            if (key.Contains(".") || key == "Prior") {
                return false;
            }
            if (b == null) {
                return true;
            }
            if (_excludedAttributes.Contains(key)) {
                return false;
            }
            if (b.ContainsKey(key) != a.ContainsKey(key)) {
                return true;
            }
            if (!b.ContainsKey(key) && !a.ContainsKey(key)) {
                return false;
            }
            return !GetComparisonValue(a[key]).Equals(GetComparisonValue(b[key]));
        }

        /// <summary>
        /// Blobs are compared by cache key rather than by content or ToString.
        /// </summary>
        private static string GetComparisonValue(IAttribute attribute) {
            AttributeType type = attribute.Definition.AttributeType;
            if (type == AttributeType.Blob) {
                return ((Blob) attribute.Value).CacheKey;
            }
            return attribute.ToString();
        }

        /// <summary>
        /// The display-by attribute must already be a key in the asset dictionary, or the indexer
        /// throws; the create chunks and the update merge both exist to put it there.
        /// </summary>
        private static string GetDisplayValue(Dictionary<string, IAttribute> asset, IAttributeDefinition attr) {
            if (attr.DisplayByAttribute != null) {
                attr = attr.DisplayByAttribute;
            }
            return DisplayValue(asset[attr.Name].Value, attr);
        }

        /// <summary>
        /// References to List types (or their subtypes) are not flagged as Oids even though they
        /// are relations, so IsOid is false for them.
        /// </summary>
        private bool IsRelation(IAttributeDefinition attr) {
            if (attr.RelatedAssetType != null && attr.RelatedAssetType.Is(ListAssetType)) {
                return false;
            }
            return attr.AttributeType == AttributeType.Relation;
        }

        private MetaChange GetChange(Dictionary<string, IAttribute> newState, IAttributeDefinition attr) {
            return new MetaChange {
                Name = attr.Name,
                Change = ChangeVerb.Set,
                NewValue = SerializeValue(newState[attr.Name].Value),
                NewDisplayValue = GetDisplayValue(newState, attr),
                MomentChange = false,
                IsOid = IsRelation(attr)
            };
        }

        /// <summary>
        /// For relations, MomentChange is true when both sides point to the same asset at different
        /// moments; for other types it is true when the display text is equal even though
        /// AttrsDiffer found a difference.
        /// </summary>
        private MetaChange GetChange(Dictionary<string, IAttribute> newState, Dictionary<string, IAttribute> oldState,
                                     IAttributeDefinition attr) {
            bool momentsOnly;
            if (attr.AttributeType == AttributeType.Relation) {
                momentsOnly = GetMomentlessValue(newState[attr.Name].Value) == GetMomentlessValue(oldState[attr.Name].Value);
            } else {
                momentsOnly = GetDisplayValue(newState, attr) == GetDisplayValue(oldState, attr);
            }
            return new MetaChange {
                Name = attr.Name,
                Change = ChangeVerb.Set,
                NewValue = SerializeValue(newState[attr.Name].Value),
                OldValue = SerializeValue(oldState[attr.Name].Value),
                NewDisplayValue = GetDisplayValue(newState, attr),
                OldDisplayValue = GetDisplayValue(oldState, attr),
                MomentChange = momentsOnly,
                IsOid = IsRelation(attr)
            };
        }

        /// <summary>
        /// Every current value becomes an Added change; display text is taken from the display
        /// attribute's list at the same index, so both lists must have the same order and length.
        /// </summary>
        private IEnumerable<MetaChange> GetChanges(Dictionary<string, IAttribute> newState, IAttributeDefinition attr) {
            IAttributeDefinition displayAttr = GetDisplayDefinition(attr);
            IList values = newState[attr.Name].Values;
            IList newDisplay = newState[displayAttr.Name].Values;
            return values.Cast<object>().Select(
                (val, idx) =>
                new MetaChange {
                    Name = attr.Name,
                    Change = ChangeVerb.Added,
                    NewValue = SerializeValue(val),
                    NewDisplayValue = DisplayValue(newDisplay[idx], displayAttr),
                    MomentChange = false,
                    IsOid = IsRelation(attr)
                });
        }

        /// <summary>
        /// Values in the new list but not the old become Added, and values only in the old list
        /// become Removed, each matched by exact value, so the reported changes are the difference
        /// between the two lists. For relations, a reference that only changed moment produces both
        /// entries with MomentChange true; e.g. old [A at moment 1], new [A at moment 2] yields
        /// Added A2 and Removed A1.
        /// </summary>
        private IEnumerable<MetaChange> GetChanges(Dictionary<string, IAttribute> newState,
                                                   Dictionary<string, IAttribute> oldState, IAttributeDefinition attr) {
            IAttributeDefinition displayAttr = GetDisplayDefinition(attr);
            var changes = new List<MetaChange>();
            IList values = newState[attr.Name].Values;
            IList displayValues = newState[displayAttr.Name].Values;
            IList oldValues = oldState[attr.Name].Values;
            IList oldDisplayValues = oldState[displayAttr.Name].Values;
            for (int i = 0; i < values.Count; i++) {
                if (!oldValues.Contains(values[i])) {
                    changes.Add(new MetaChange {
                        Name = attr.Name,
                        Change = ChangeVerb.Added,
                        NewValue = SerializeValue(values[i]),
                        NewDisplayValue = DisplayValue(displayValues[i], displayAttr),
                        MomentChange = (IsRelation(attr) && ChangesMomentOnly(values[i], oldValues)),
                        IsOid = IsRelation(attr)
                    });
                }
            }
            for (int i = 0; i < oldValues.Count; i++) {
                if (!(values.Contains(oldValues[i]))) {
                    // Removed entries carry the dropped value in the New fields; OldValue stays
                    // unset.
                    changes.Add(new MetaChange {
                        Name = attr.Name,
                        Change = ChangeVerb.Removed,
                        NewValue = SerializeValue(oldValues[i]),
                        NewDisplayValue = DisplayValue(oldDisplayValues[i], displayAttr),
                        MomentChange = (IsRelation(attr) && ChangesMomentOnly(oldValues[i], values)),
                        IsOid = IsRelation(attr)
                    });
                }
            }
            return changes;
        }

        /// <summary>
        /// On creation every non-dotted attribute is reported: multivalue ones as one Added per
        /// value, the others as a single Set.
        /// </summary>
        private ICollection<MetaChange> GetChanges(Dictionary<string, IAttribute> newState, Oid oid) {
            List<KeyValuePair<string, IAttribute>> changedAttrs =
                newState.Where(x => !x.Key.Contains(".")).ToList();
            var changes = new List<MetaChange>();
            changedAttrs.ForEach(x => {
                                     if (x.Value.Definition.IsMultivalue) {
                                         changes.AddRange(GetChanges(newState, x.Value.Definition));
                                     } else {
                                         changes.Add(GetChange(newState, x.Value.Definition));
                                     }
                                 });
            return changes;
        }

        private ICollection<MetaChange> GetChanges(Dictionary<string, IAttribute> newState,
                                                   Dictionary<string, IAttribute> oldState, Oid oid) {
            // ToList fixes the changed set before the merges below add more keys, so the fetched
            // display attributes are not reported as changes themselves.
            List<KeyValuePair<string, IAttribute>> changedAttrs =
                newState.Where(x => AttrsDiffer(newState, oldState, x.Key)).ToList();
            IEnumerable<IAttributeDefinition> changedMultiAttrs =
                changedAttrs.Select(x => x.Value.Definition).Where(
                    def => (def.AttributeType == AttributeType.Relation && def.IsMultivalue));
            IEnumerable<IAttributeDefinition> displayAttrs = GetDisplayByAttributeDefinitions(changedAttrs);
            // Display-by paths and changed multivalue relations are re-read together so that, for
            // each version, values and display text come from the same queries.
            IEnumerable<AttributeSelection> chunks = DisplayByChunkingPolicy(new AttributeSelection(displayAttrs.Concat(changedMultiAttrs)));
            AddOrReplaceChangedAttributes(newState, oid, chunks);
            // The old state is refreshed from the version just before this one with the same
            // chunks, so both sides have the same keys.
            AddOrReplaceChangedAttributes(oldState, oid.JustBeforeMe(), chunks);
            List<MetaChange> changes = new List<MetaChange>();
            changedAttrs.ForEach(x => {
                                     if (x.Value.Definition.IsMultivalue) {
                                         changes.AddRange(GetChanges(newState, oldState, x.Value.Definition));
                                     } else {
                                         changes.Add(GetChange(newState, oldState, x.Value.Definition));
                                     }
                                 });
            return changes;
        }

        /// <summary>
        /// Existing keys are overwritten with the freshly read attributes, and new keys are added.
        /// </summary>
        private void AddOrReplaceChangedAttributes(Dictionary<string, IAttribute> newState, Oid oid,
                                                   IEnumerable<AttributeSelection> attributeChunks) {
            foreach (KeyValuePair<string, IAttribute> newAttr in GetAssetAttributes(oid, attributeChunks)) {
                newState[newAttr.Key] = newAttr.Value;
            }
        }

        private IEnumerable<IAttributeDefinition> GetDisplayByAttributeDefinitions(List<KeyValuePair<string, IAttribute>> changedAttrs) {
            var attrs = changedAttrs.Select(x => x.Value.Definition);
            return GetDisplayByAttributeDefinitions(attrs);
        }

        /// <summary>
        /// Yields the display attribute of each relation whose display definition is a different
        /// attribute from the relation itself.
        /// </summary>
        private IEnumerable<IAttributeDefinition> GetDisplayByAttributeDefinitions(IEnumerable<IAttributeDefinition> attrs) {
            return from def in attrs
                   where def.AttributeType == AttributeType.Relation
                   select new { def, displayAttr = GetDisplayDefinition(def) } into p
                       where !p.def.Equals(p.displayAttr)
                       select p.displayAttr;
        }

        /// <summary>
        /// A created asset's chunks also include display-by attributes, since creation reads
        /// everything in one pass; an update's chunks do not, because the update path fetches
        /// display-bys only for changed attributes.
        /// </summary>
        private IEnumerable<AttributeSelection> GetAttributeSelectionChunks(IAssetType assetType, bool isNew) {
            IEnumerable<AttributeSelection> as_chunks;
            string key = assetType.Token + (isNew ? "Created" : "Changed");
            if (_attrSelectionsChunks.TryGetValue(key, out as_chunks)) {
                return as_chunks;
            }
            AttributeSelection attrs = GetAttributeSelection(assetType);
            as_chunks = (isNew ? ChunkingPolicyForCreate(attrs) : ChunkingPolicyForUpdate(attrs)).ToList();
            _attrSelectionsChunks.Add(key, as_chunks);
            return as_chunks;
        }

        /// <summary>
        /// e.g. 20 attributes with maxAttrs 8 give chunks of 8, 8 and 4, so three queries.
        /// </summary>
        private IEnumerable<AttributeSelection> ChunkingPolicyForCreate(AttributeSelection attrs) {
            return IncludeDisplayBys(attrs).ChunksOf(maxAttrs).Select(chunk => new AttributeSelection(chunk));
        }

        private IEnumerable<AttributeSelection> ChunkingPolicyForUpdate(AttributeSelection attrs) {
            return attrs.ChunksOf(maxAttrs).Select(chunk => new AttributeSelection(chunk));
        }

        /// <summary>
        /// True for plain attributes that are not dotted, not relations and not custom, and for any
        /// multivalue attribute.
        /// </summary>
        private static bool IsNativeOrMultivalue(IAttributeDefinition attr) {
            return ((!attr.Name.Contains(".") && attr.AttributeType != AttributeType.Relation && !attr.IsCustom) ||
                    attr.IsMultivalue);
        }

        /// <summary>
        /// Single-valued attributes are split into chunks of maxAttrs and all multivalue ones are
        /// appended to the first chunk, so that chunk may exceed the limit; e.g. 10 single and 2
        /// multi with limit 8 gives chunks of 10 and 2. With no single-valued attributes a single
        /// selection holding everything is returned.
        /// </summary>
        private IEnumerable<AttributeSelection> DisplayByChunkingPolicy(AttributeSelection attrs) {
            IEnumerable<AttributeSelection> chunks =
                attrs.Where(def => !def.IsMultivalue).ChunksOf(maxAttrs).Select(
                    (chunk, i) => new AttributeSelection(i == 0 ? chunk.Concat(attrs.Where(def => def.IsMultivalue)) : chunk)).ToList();
            return chunks.Any() ? chunks : new[] { attrs };
        }

        private IEnumerable<IAttributeDefinition> IncludeDisplayBys(IEnumerable<IAttributeDefinition> attrs) {
            return attrs.Concat(GetDisplayByAttributeDefinitions(attrs));
        }

        /// <summary>
        /// One query per chunk, reusing the same query with a new selection each time. The asset
        /// must exist at that moment, since Assets[0] is read directly. Attribute names must be
        /// unique across chunks because ToDictionary throws on duplicates.
        /// </summary>
        private Dictionary<string, IAttribute> GetAssetAttributes(Oid assetOid,
                                                                  IEnumerable<AttributeSelection> attributeChunks) {
            var backdoorAttrs = new List<IAttribute>();
            var query = new Query2(assetOid) {ConsiderDeleted = true};

            foreach (AttributeSelection attrSelection in attributeChunks) {
                query.Selection = attrSelection;
                backdoorAttrs.AddRange(_services.Retrieve(query).Assets[0].Attributes);
            }

            return backdoorAttrs.ToDictionary(x => x.Definition.Name, y => y);
        }

        public MetaEvent GenerateMetaEvent(EventEntry ev) {
            // Times the retrieval and diff, reported as RetrievalTime.
            var headerSw = new Stopwatch();
            // Times the prior check and chunk lookup, reported as AttrSelectionTime.
            var beghSw = new Stopwatch();

            beghSw.Start();
            bool hasPrior = GetHasPrior(ev.AssetOid);
            IEnumerable<AttributeSelection> attrSelections = GetAttributeSelectionChunks(ev.AssetOid.AssetType, !hasPrior);
            beghSw.Stop();

            headerSw.Start();
            Dictionary<string, IAttribute> newState;
            Dictionary<string, IAttribute> oldState = null;
            ICollection<MetaChange> changes;
            if (hasPrior) {
                newState = GetAssetAttributes(ev.AssetOid, attrSelections);
                oldState = GetAssetAttributes(ev.AssetOid.JustBeforeMe(), attrSelections);
                changes = GetChanges(newState, oldState, ev.AssetOid);
            } else {
                newState = GetAssetAttributes(ev.AssetOid, attrSelections);
                changes = GetChanges(newState, ev.AssetOid);
            }
            headerSw.Stop();

            // Project is taken from SecurityScope when it was read, otherwise the null Oid; its
            // momentless token goes into the headers.
            var scope = newState.ContainsKey("SecurityScope") ? (Oid) newState["SecurityScope"].Value : Oid.Null;

            return new MetaEvent {
                Body =
                    new MetaEventBody {
                        Member = ev.Instigator.Token,
                        Asset = ev.AssetOid.Token,
                        AssetType = ev.AssetOid.AssetType.Token,
                        EventType = ev.EventDefinition.Name,
                        Timestamp = ev.Created,
                        Changes = changes,
                        HasPrior = hasPrior
                    },
                Headers =
                    new MetaEventHeaders {
                        Project = scope.Momentless.Token,
                        Version = 1,
                        RetrievalTime = headerSw.ElapsedMilliseconds,
                        AttrSelectionTime = beghSw.ElapsedMilliseconds
                    }
            };
        }
    }
}
