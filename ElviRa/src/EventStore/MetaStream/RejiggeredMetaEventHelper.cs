/*
 * Builds a MetaEvent for an event entry by reading the asset's attributes at the event's moment
 * and, when a prior version exists, also at the moment just before, then turning the result into
 * MetaChange records. Attribute selections are split into chunks: a base selection of native and
 * multivalue attributes, then groups of at most maxAttrs others. Each chunk is fetched with its
 * own query, and the results are merged into one dictionary keyed by attribute name. Chunk lists
 * are cached per asset type and per created or changed kind. For updates, only differing
 * attributes are kept, and their display-by and multivalue relation attributes are fetched again
 * into both states before changes are built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.MetaStream
{
    /// <summary>
    /// Works to minimize query and memory footprint
    /// </summary>
    public class RejiggeredMetaEventHelper : BaseMetaEventHelper, IMetaEventHelper
    {
        /// <summary>
        /// Filled in on the first read of ListAssetType.
        /// </summary>
        private IAssetType _listAssetType;
        /// <summary>
        /// Keyed by asset type token plus "Created" or "Changed"; entries are added once and never
        /// removed.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<AttributeSelection>> _attrSelectionsChunks = new Dictionary<string, IEnumerable<AttributeSelection>>();
        /// <summary>
        /// Caps how many attributes go into each non-base chunk; defaults to 8 when not configured.
        /// </summary>
        private readonly int maxAttrs = Configuration.GetInt("ElviRa.EventStore.MetaStream.MaxAttrs", 8);

        public RejiggeredMetaEventHelper(IMetaModel metaModel, IDataStore dataStore)
            : base(metaModel, dataStore)
        {
        }

        private IAssetType ListAssetType
        {
            // Resolves "List" once and reuses it; the cast requires the name to resolve to an
            // asset type.
            get { return _listAssetType ?? (_listAssetType = (IAssetType) _metaModel.ResolveName("List")); }
        }

        /// <summary>
        /// Path attributes (keys containing a dot), "Prior" and excluded attributes never count as
        /// changed. Otherwise b must hold the key, which holds when both states were fetched with
        /// the same chunks.
        /// </summary>
        private bool AttrsDiffer(IAttribute a, Dictionary<string, IAttribute> b, string key)
        {
            if (key.Contains(".") || key == "Prior")
                return false;
            if (_excludedAttributes.Contains(key))
                return false;
            return !GetComparisonValue(a).Equals(GetComparisonValue(b[key]));
        }

        /// <summary>
        /// Blobs compare by cache key; every other type compares by its string form, so values with
        /// equal text count as equal.
        /// </summary>
        private static string GetComparisonValue(IAttribute attribute)
        {
            var type = attribute.Definition.AttributeType;

            switch (type)
            {
                case AttributeType.Blob:
                    return ((Blob)attribute.Value).CacheKey;
                default:
                    return attribute.ToString();
            }
        }

        /// <summary>
        /// Reads the display-by attribute's value when one is defined, so the asset dictionary must
        /// already contain that attribute's name.
        /// </summary>
        private static string GetDisplayValue(Dictionary<string, IAttribute> asset, IAttributeDefinition attr)
        {
            if (attr.DisplayByAttribute != null)
                attr = attr.DisplayByAttribute;
            return DisplayValue(asset[attr.Name].Value, attr);
        }

        /// <summary>
        /// Relations whose target type is List or derives from it are not reported as OIDs.
        /// </summary>
        private bool IsRelation(IAttributeDefinition attr)
        {
            if (attr.RelatedAssetType != null && attr.RelatedAssetType.Is(ListAssetType))
                return false;
            return attr.AttributeType == AttributeType.Relation;
        }

        /// <summary>
        /// Creation case for a single value: a Set with no old value and never moment-only.
        /// </summary>
        private MetaChange GetChange(Dictionary<string, IAttribute> newState, IAttributeDefinition attr)
        {
            return new MetaChange
            {
                Name = attr.Name,
                Change = ChangeVerb.Set,
                NewValue = SerializeValue(newState[attr.Name].Value),
                NewDisplayValue = GetDisplayValue(newState, attr),
                MomentChange = false,
                IsOid = IsRelation(attr)
            };
        }

        /// <summary>
        /// Marks a change as moment-only when relation values match once moments are stripped, or
        /// when non-relation display strings match even though their comparison values differed.
        /// </summary>
        private MetaChange GetChange(Dictionary<string, IAttribute> newState, Dictionary<string, IAttribute> oldState, IAttributeDefinition attr)
        {
            var oldVal = oldState[attr.Name].Value;
            var newVal = newState[attr.Name].Value;
            var oldDisplay = GetDisplayValue(oldState, attr);
            var newDisplay = GetDisplayValue(newState, attr);

            bool momentOnly;
            if (attr.AttributeType == AttributeType.Relation)
            {
                momentOnly = GetMomentlessValue(newVal) == GetMomentlessValue(oldVal);
            }
            else
            {
                momentOnly = newDisplay == oldDisplay;
            }

            return new MetaChange
            {
                Name = attr.Name,
                Change = ChangeVerb.Set,
                NewValue = SerializeValue(newVal),
                OldValue = SerializeValue(oldVal),
                NewDisplayValue = newDisplay,
                OldDisplayValue = oldDisplay,
                MomentChange = momentOnly,
                IsOid = IsRelation(attr),
            };
        }

        /// <summary>
        /// Creation case for a multivalue attribute: every value becomes an Added change, and its
        /// display text comes from the same index of the display attribute's values, so both lists
        /// must line up.
        /// </summary>
        private IEnumerable<MetaChange> GetChanges(Dictionary<string, IAttribute> newState, IAttributeDefinition attr)
        {
            var displayAttr = GetDisplayDefinition(attr);
            var values = newState[attr.Name].Values;
            var newDisplay = newState[displayAttr.Name].Values;
            return values.Cast<object>().Select((val, idx) => new MetaChange
            {
                Name = attr.Name,
                Change = ChangeVerb.Added,
                NewValue = SerializeValue(val),
                NewDisplayValue = DisplayValue(newDisplay[idx], displayAttr),
                MomentChange = false,
                IsOid = IsRelation(attr),
            });
        }

        /// <summary>
        /// Diffs by membership. New values missing from the old list are Added, and old values
        /// missing from the new list are Removed. For relations, each change is checked with
        /// ChangesMomentOnly against the opposite list.
        /// </summary>
        private IEnumerable<MetaChange> GetChanges(Dictionary<string, IAttribute> newState, Dictionary<string, IAttribute> oldState, IAttributeDefinition attr)
        {
            var displayAttr = GetDisplayDefinition(attr);
            var changes = new List<MetaChange>();
            var values = newState[attr.Name].Values;
            var newDisplay = newState[displayAttr.Name].Values;
            var oldVals = oldState[attr.Name].Values;
            var oldDisplay = oldState[displayAttr.Name].Values;

            // changes are all the changes. we need to look at this to see what's moment-only
            for (var i = 0; i < values.Count; i++)
            {
                if (!oldVals.Contains(values[i]))
                {
                    changes.Add(new MetaChange
                    {
                        Name = attr.Name,
                        Change = ChangeVerb.Added,
                        NewValue = SerializeValue(values[i]),
                        NewDisplayValue = DisplayValue(newDisplay[i], displayAttr),
                        MomentChange = IsRelation(attr) && ChangesMomentOnly(values[i], oldVals),
                        IsOid = IsRelation(attr),
                    });
                }
            }

            // For Removed entries the old value is stored in NewValue and NewDisplayValue, taken
            // from the old state's lists.
            for (var i = 0; i < oldVals.Count; i++)
            {
                if (!values.Contains(oldVals[i]))
                {
                    changes.Add(new MetaChange
                    {
                        Name = attr.Name,
                        Change = ChangeVerb.Removed,
                        NewValue = SerializeValue(oldVals[i]),
                        NewDisplayValue = DisplayValue(oldDisplay[i], displayAttr),
                        MomentChange = IsRelation(attr) && ChangesMomentOnly(oldVals[i], values),
                        IsOid = IsRelation(attr),
                    });
                }
            }
            return changes;
        }

        /// <summary>
        /// Creation path: reports every attribute without a dot in its key, with no comparison.
        /// </summary>
        private ICollection<MetaChange> GetChanges(Dictionary<string, IAttribute> newState)
        {
            var assetAttrs = newState
                .Where(x => !x.Key.Contains("."))
                .ToList();

            var changes = new List<MetaChange>();
            assetAttrs.ForEach(x =>
            {
                if (x.Value.Definition.IsMultivalue)
                    changes.AddRange(GetChanges(newState, x.Value.Definition));
                else
                    changes.Add(GetChange(newState, x.Value.Definition));
            });
            return changes;
        }

        /// <summary>
        /// Update path. The attributes that differ drive every later step. The display-by and
        /// multivalue relation attributes are fetched again, with the same selection at both
        /// moments, so indexing by display name and the moment-only checks find matching data.
        /// </summary>
        private ICollection<MetaChange> GetChanges(Dictionary<string, IAttribute> newState, Dictionary<string, IAttribute> oldState, Oid oid)
        {
            // select only changed attrs and their display by attr defs (assetState will always include more, while display by
            // attrs might not be present)
            var changedAttrs = newState.Where(x => AttrsDiffer(x.Value, oldState, x.Key)).ToList();

            // find and hydrate possibly missing display by attrs for moving list values in order to find moment changes
            var relationAttrs = changedAttrs.Select(x => x.Value.Definition)
                .Where(def => def.AttributeType == AttributeType.Relation && def.IsMultivalue);
            // Only relation attributes whose display definition is a different attribute
            // contribute here.
            var displayDefinitions = GetDisplayByAttributeDefinitions(changedAttrs);
            // it's not okay to call GetAttributeSelection(oid.AssetType).GetIntersectionWith(GetAttributeSelection(otherState)),
            // because changedAttrs might not be in the asset selection
            var selection = DisplayByChunkingPolicy(new AttributeSelection(displayDefinitions.Concat(relationAttrs)));
            // Runs extra queries for each update event; these must finish before changes are
            // built, because GetChange and GetChanges index states by display-by names that the
            // base chunks may not include.
            UpdateState(newState, GetAssetAttributes(oid, selection));
            UpdateState(oldState, GetAssetAttributes(oid.JustBeforeMe(), selection));

            var changes = new List<MetaChange>();
            changedAttrs.ForEach(x =>
            {
                if (x.Value.Definition.IsMultivalue)
                    changes.AddRange(GetChanges(newState, oldState, x.Value.Definition));
                else
                    changes.Add(GetChange(newState, oldState, x.Value.Definition));
            });
            return changes;
        }

        /// <summary>
        /// Overwrites matching keys and adds new ones; keys absent from updates keep their earlier
        /// values.
        /// </summary>
        private void UpdateState(Dictionary<string, IAttribute> state, Dictionary<string, IAttribute> updates)
        {
            foreach (var kvp in updates)
                state[kvp.Key] = kvp.Value;
        }

        private IEnumerable<IAttributeDefinition> GetDisplayByAttributeDefinitions(List<KeyValuePair<string, IAttribute>> changedAttrs)
        {
            return GetDisplayByAttributeDefinitions(changedAttrs.Select(x => x.Value.Definition));
        }

        /// <summary>
        /// Returns nothing for non-relation attributes, or for relations displayed by themselves.
        /// </summary>
        private IEnumerable<IAttributeDefinition> GetDisplayByAttributeDefinitions(IEnumerable<IAttributeDefinition> attrs)
        {
            return attrs.Where(def => def.AttributeType == AttributeType.Relation).Select(def => new
            {
                Definition = def,
                DisplayDefinition = GetDisplayDefinition(def)
            })
                .Where(p => !p.Definition.Equals(p.DisplayDefinition))
                .Select(p => p.DisplayDefinition);
        }

        /// <summary>
        /// On a cache miss the chunks are computed once and stored as a list, so later calls reuse
        /// the same materialized selections.
        /// </summary>
        private IEnumerable<AttributeSelection> GetAttributeSelectionChunks(IAssetType assetType, bool isNew)
        {
            IEnumerable<AttributeSelection> attributeChunks;
            var key = assetType.Token + (isNew ? "Created" : "Changed");
            if (_attrSelectionsChunks.TryGetValue(key, out attributeChunks)) return attributeChunks;

            var attributeSelection = GetAttributeSelection(assetType);
            attributeChunks = (isNew ? ChunkingPolicyForCreate(attributeSelection) : ChunkingPolicyForUpdate(attributeSelection)).ToList();
            _attrSelectionsChunks.Add(key, attributeChunks);
            return attributeChunks;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true for any multivalue attribute, or for a
        /// single-valued one that is not a path, not a relation and not custom.
        /// </summary>
        private static bool IsNativeOrMultivalue(IAttributeDefinition attr) =>
            !attr.Name.Contains(".") && attr.AttributeType != AttributeType.Relation && !attr.IsCustom || attr.IsMultivalue;

        /// <summary>
        /// Single-valued attributes are split into groups of maxAttrs, and all multivalue ones are
        /// added to the first group. For example, with 10 single and 2 multivalue attributes and
        /// maxAttrs 8, the chunks hold 10 and 2. With no single-valued attributes, the whole
        /// selection goes as one chunk.
        /// </summary>
        private IEnumerable<AttributeSelection> DisplayByChunkingPolicy(AttributeSelection attrs)
        {
            var chunks = attrs
                .Where(def => !def.IsMultivalue)
                .ChunksOf(maxAttrs)
                .Select((chunk, i) => new AttributeSelection(i == 0 ? chunk.Concat(attrs.Where(def => def.IsMultivalue)) : chunk)).ToList();
            return !chunks.Any() ? new[] { attrs } : chunks;
        }

        /// <summary>
        /// The base chunk carries native and multivalue attributes plus their display-bys. The
        /// remaining relations with their display-bys, ordered by name, are followed by custom
        /// non-relation attributes and cut into groups of maxAttrs. For example, 20 such attributes
        /// give chunks of 8, 8 and 4, so four queries in all.
        /// </summary>
        private IEnumerable<AttributeSelection> ChunkingPolicyForCreate(AttributeSelection attrs)
        {
            var assetRelationAttrs = attrs.Where(attr => !IsNativeOrMultivalue(attr) && attr.AttributeType == AttributeType.Relation);
            var assetCustomAttrs = attrs.Where(attr => !IsNativeOrMultivalue(attr) && attr.AttributeType != AttributeType.Relation);

            return
                // always send attrs in the base selection with native and multi-valued attrs
                new AttributeSelection(IncludeDisplayBys(attrs.Where(IsNativeOrMultivalue)))
                    // send all custom/reference field groupings until the attr count limit is reached
                    .Concat<AttributeSelection>(IncludeDisplayBys(assetRelationAttrs).OrderOrdinallyBy(attrDef => attrDef.Name).Concat(assetCustomAttrs)
                                                    .ChunksOf(maxAttrs).Select(chunk => new AttributeSelection(chunk)));
        }

        /// <summary>
        /// Unlike the create policy, no display-by attributes are added here; GetChanges fetches
        /// them only for the attributes that changed.
        /// </summary>
        private IEnumerable<AttributeSelection> ChunkingPolicyForUpdate(AttributeSelection attrs)
        {
            return
                // always send attrs in the base selection with native and multivalued attrs
                new AttributeSelection(attrs.Where(IsNativeOrMultivalue))
                    // send all custom/reference field groupings until the attr count limit is reached
                    .Concat<AttributeSelection>(
                        attrs.Where(attr => !IsNativeOrMultivalue(attr)).ChunksOf(maxAttrs).Select(c => new AttributeSelection(c)));
        }

        /// <summary>
        /// Appends the distinct display-by definitions of any relation attributes to the given
        /// ones.
        /// </summary>
        private IEnumerable<IAttributeDefinition> IncludeDisplayBys(IEnumerable<IAttributeDefinition> attrs)
        {
            return attrs.Concat(GetDisplayByAttributeDefinitions(attrs));
        }

        /// <summary>
        /// One Query2 is reused, with Selection swapped per chunk; ConsiderDeleted lets deleted
        /// assets still be read. Only the first returned asset is used, and ToDictionary throws if
        /// two chunks return the same attribute name.
        /// </summary>
        private Dictionary<string, IAttribute> GetAssetAttributes(Oid assetOid, IEnumerable<AttributeSelection> attributeChunks)
        {
            var q = new Query2(assetOid) { ConsiderDeleted = true };
            return attributeChunks.SelectMany(selection =>
            {
                q.Selection = selection;
                return _services.Retrieve(q).Assets[0].Attributes;
            }).ToDictionary(x => x.Definition.Name, y => y);
        }

        /// <summary>
        /// Chooses the create or update chunk policy from whether a prior version exists, retrieves
        /// the state or states, diffs them and wraps the changes with timing headers.
        /// </summary>
        public MetaEvent GenerateMetaEvent(EventEntry ev)
        {
            var retrievalSw = new Stopwatch();
            var attrSelectionSw = new Stopwatch();
            attrSelectionSw.Start();

            // With no prior version the event is treated as a creation and uses the create chunk
            // policy.
            var hasPrior = GetHasPrior(ev.AssetOid);
            var attributeChunks = GetAttributeSelectionChunks(ev.AssetOid.AssetType, !hasPrior);

            // Selection time covers the prior check and the chunk lookup; retrieval time also
            // includes diffing.
            attrSelectionSw.Stop();
            retrievalSw.Start();
            var newState = GetAssetAttributes(ev.AssetOid, attributeChunks);
            ICollection<MetaChange> changes;
            if (hasPrior)
            {
                // Uses the same chunks as the new state, so both dictionaries share keys for
                // AttrsDiffer.
                var oldState = GetAssetAttributes(ev.AssetOid.JustBeforeMe(), attributeChunks);
                changes = GetChanges(newState, oldState, ev.AssetOid);
            }
            else
                changes = GetChanges(newState);
            retrievalSw.Stop();

            Oid secScope;
            // Without a SecurityScope attribute, the project token comes from Oid.Null.
            if (!newState.ContainsKey("SecurityScope"))
                secScope = Oid.Null;
            else
                secScope = (Oid) newState["SecurityScope"].Value;

            var evt = new MetaEvent
            {
                Body = new MetaEventBody
                {
                    Member = ev.Instigator.Token,
                    Asset = ev.AssetOid.Token,
                    AssetType = ev.AssetOid.AssetType.Token,
                    EventType = ev.EventDefinition.Name,
                    Timestamp = ev.Created,
                    Changes = changes,
                    HasPrior = hasPrior
                },
                Headers = new MetaEventHeaders
                {
                    Project = secScope.Momentless.Token,
                    Version = 1,
                    RetrievalTime = retrievalSw.ElapsedMilliseconds,
                    AttrSelectionTime = attrSelectionSw.ElapsedMilliseconds
                }
            };
            return evt;
        }
    }
}
