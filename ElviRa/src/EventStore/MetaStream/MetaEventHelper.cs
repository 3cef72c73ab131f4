/*
 * Builds a MetaEvent that records how one asset changed at a given moment. GenerateMetaEvent first
 * asks whether the asset had an earlier state. It then picks cached attribute-selection chunks for
 * a created or a changed asset and retrieves the asset's current state chunk by chunk into a
 * dictionary keyed by attribute name. For a new asset, every non-joined attribute becomes a Set
 * change. For an existing asset, the state just before this moment is also retrieved, and only
 * attributes whose values differ become changes. Display-by attributes are fetched into both
 * states first, so that readable display values can be looked up. Multivalue attributes are diffed
 * value by value into Added and Removed changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.MetaStream
{
    public class MetaEventHelper : BaseMetaEventHelper, IMetaEventHelper
    {
        /// <summary>
        /// Filled on the first read of ListAssetType and reused by every later call on this
        /// instance.
        /// </summary>
        private IAssetType _listAssetType;
        /// <summary>
        /// Caches selection chunks per asset type token plus "Created" or "Changed". Each key is
        /// computed once, and the same list is returned for every later event on that asset type.
        /// </summary>
        private readonly IDictionary<string, IEnumerable<AttributeSelection>> _attrSelectionsChunks = new Dictionary<string, IEnumerable<AttributeSelection>>();

        /// <summary>
        /// The largest number of attributes put into one chunk by the chunking policies; it is read
        /// from configuration and defaults to 8.
        /// </summary>
        private readonly int maxAttrs = ElviRa.Utility.Configuration.GetInt("ElviRa.EventStore.MetaStream.MaxAttrs", 8);

        public MetaEventHelper(IMetaModel metaModel, IDataStore dataStore)
            : base(metaModel, dataStore)
        {}

        private IAssetType ListAssetType
        {
            // Resolves "List" on the first access only. The cast throws InvalidCastException if
            // the resolved name is not an asset type.
            get { return _listAssetType ?? (_listAssetType = (IAssetType) _metaModel.ResolveName("List")); }
        }

        private static bool ValuesDiffer(object a, object b)
        {
            // Both sides are normalized first, so two Oids that differ only in moment count as
            // equal, and Blobs are compared by cache key rather than by reference.
            return !Equals(GetComparisonValue(a), GetComparisonValue(b));
        }

        private bool AttrsDiffer(IAttribute attr, Dictionary<string, IAttribute> oldState)
        {
            // Joined attributes and Prior are never reported as changed, whatever their values.
            if (IsJoined(attr) || NameOf(attr) == "Prior")
                return false;

            if (_excludedAttributes.Contains(NameOf(attr)))
                return false;

            // Throws KeyNotFoundException if the old state has no attribute of this name, so both
            // states must be retrieved with the same selections.
            var oldAttr = LookUp(attr, oldState);
            if (IsMultivalue(attr))
                return ListsDiffer(attr.Values, oldAttr.Values);

            return ValuesDiffer(attr.Value, oldAttr.Value);
        }

        /// <summary>
        /// Returns true when the lists hold different values, ignoring order. Equal positions are
        /// skipped until the first mismatch, and only the remaining tails are compared as sets. For
        /// example, a=[x,y,z] and b=[x,z,y] first differ at index 1; seen becomes {y,z}, b's z and
        /// y both remove, seen ends empty, so the result is false.
        /// </summary>
        private static bool ListsDiffer(IList a, IList b)
        {
            var count = a.Count;
            if (b.Count != count)
                return true;

            for (var index = 0; index < count; index++)
            {
                if (!ValuesDiffer(a[index], b[index]))
                    continue;
                // A mismatch in the last slot, after all earlier slots matched, can't be a
                // reordering, so no set check is needed.
                if (index == count - 1)
                    return true;

                var seen = new HashSet<object>(count - index + 1);
                for (var i = index; i < count; i++)
                    seen.Add(GetComparisonValue(a[i]));
                for (var j = index; j < count; j++)
                {
                    // A failed Remove means b holds a value that is absent from a's tail, or holds
                    // one value more often than a does. Either way the lists differ.
                    if (!seen.Remove(GetComparisonValue(b[j])))
                        return true;
                }
                // Anything left in seen is a value of a that never appeared in b's tail.
                return seen.Count != 0;
            }
            return false;
        }

        /// <summary>
        /// Produces the value used in every equality check and in the dictionary keys of the
        /// multivalue diff. Oids lose their moment, Blobs become their cache key, and anything else
        /// passes through unchanged.
        /// </summary>
        private static object GetComparisonValue(object value)
        {
            if (value is Oid)
                return ((Oid) value).Momentless;
            if (value is Blob)
                return ((Blob) value).CacheKey;
            return value;
        }


        /// <summary>
        /// If the definition has a separate display definition, the attribute is fetched from the
        /// state by that name. It throws if the attribute is absent, which is why GetChanges
        /// fetches display-by attributes before building changes. Otherwise the attribute displays
        /// itself.
        /// </summary>
        private static IAttribute GetDisplayAttribute(IAttribute attr, Dictionary<string, IAttribute> state)
        {
            var displayDef = GetDisplayDefinition(attr.Definition);
            return displayDef != null && !ReferenceEquals(displayDef, attr.Definition)
                       ? LookUp(displayDef, state)
                       : attr;
        }

        private static string Display(IAttribute displayAttr)
        {
            return DisplayValue(displayAttr.Value, displayAttr.Definition);
        }

        private static string Display(IAttribute displayAttr, int index)
        {
            return DisplayValue(displayAttr.Values[index], displayAttr.Definition);
        }

        private static string Serialize(IAttribute attr)
        {
            return SerializeValue(attr.Value);
        }

        private static string Serialize(IAttribute attr, int index)
        {
            return SerializeValue(attr.Values[index]);
        }

        #region Attribute Classification Queries

        private static bool IsJoined(IAttributeDefinition def)
        {
            return def.LeftDefinition != null;
        }

        private static bool IsRelation(IAttributeDefinition def)
        {
            return def.AttributeType == AttributeType.Relation;
        }

        private static bool IsMultivalue(IAttributeDefinition def)
        {
            return def.IsMultivalue;
        }

        private static bool IsMultivalueRelation(IAttributeDefinition def)
        {
            return IsRelation(def) && def.IsMultivalue;
        }

        /// <summary>
        /// Native means not joined, not a relation, and not custom; IsNativeOrMultivalue also
        /// admits any multivalue definition.
        /// </summary>
        private static bool IsNative(IAttributeDefinition def)
        {
            return !IsJoined(def) && !IsRelation(def) && !def.IsCustom;
        }

        private static bool IsNativeOrMultivalue(IAttributeDefinition def)
        {
            return IsNative(def) || def.IsMultivalue;
        }

        #endregion

        #region Attribute Classification - Workarounds

        private static bool IsJoined(IAttribute attr)
        {
            return IsJoined(attr.Definition);
        }
        private static bool IsMultivalue(IAttribute attr)
        {
            return IsMultivalue(attr.Definition);
        }

        private bool IsNonListRelation(IAttribute attr)
        {
            return IsNonListRelation(attr.Definition);
        }

        /// <summary>
        /// A relation counts here unless its related asset type is known and is a List; a relation
        /// with no related type still counts. The result fills MetaChange.IsOid.
        /// </summary>
        private bool IsNonListRelation(IAttributeDefinition def)
        {
            return (def.RelatedAssetType == null || !def.RelatedAssetType.Is(ListAssetType)) && IsRelation(def);
        }

        #endregion

        #region Change Calculation

        /// <summary>
        /// Used for newly created assets, so only the new value and its display value are set.
        /// </summary>
        private MetaChange GetSingleValueChange(IAttribute attr, Dictionary<string, IAttribute> newState)
        {
            //Get the displayBy attribute
            var displayAttr = GetDisplayAttribute(attr, newState);

            return new MetaChange
                {
                    Name = NameOf(attr),
                    Change = ChangeVerb.Set,
                    NewValue = Serialize(attr),
                    NewDisplayValue = Display(displayAttr),
                    IsOid = IsNonListRelation(attr)
                };
        }

        /// <summary>
        /// The old display attribute is looked up in the old state, so a renamed target shows its
        /// name from before the change.
        /// </summary>
        private MetaChange GetSingleValueChange(IAttribute attr, Dictionary<string, IAttribute> newState, Dictionary<string, IAttribute> oldState)
        {
            //Get the displayBy attribute
            var displayAttr = GetDisplayAttribute(attr, newState);

            //Get the old value
            var oldAttr = LookUp(attr, oldState);
            var oldDisplayAttr = GetDisplayAttribute(oldAttr, oldState);

            return new MetaChange
                       {
                           Name = NameOf(attr),
                           Change = ChangeVerb.Set,
                           NewValue = Serialize(attr),
                           OldValue = Serialize(oldAttr),
                           NewDisplayValue = Display(displayAttr),
                           OldDisplayValue = Display(oldDisplayAttr),
                           IsOid = IsNonListRelation(attr)
                       };
        }

        /// <summary>
        /// One Set change is produced per value. The loop bound is the display attribute's count
        /// while values are serialized from attr, so the two lists are taken to be the same length
        /// and order. The body runs lazily when the result is enumerated.
        /// </summary>
        private IEnumerable<MetaChange> GetMultivalueChanges(IAttribute attr, Dictionary<string, IAttribute> newState)
        {
            //Get the displayBy attribute
            var displayAttr = GetDisplayAttribute(attr, newState);

            for (var index = 0; index < displayAttr.Values.Count; index++)
                yield return new MetaChange
                                 {
                                     Name = NameOf(attr),
                                     Change = ChangeVerb.Set,
                                     NewValue = Serialize(attr, index),
                                     NewDisplayValue = Display(displayAttr, index),
                                     IsOid = IsNonListRelation(attr)
                                 };
        }

        /// <summary>
        /// Diffs the two value lists as sets of comparison values. For example, old [A,B] and new
        /// [B,C] give Added C and then Removed A. Dictionary.Add throws ArgumentException if the
        /// old list holds the same comparison value twice.
        /// </summary>
        private IEnumerable<MetaChange> GetMultivalueChanges(IAttribute attr, Dictionary<string, IAttribute> newState, Dictionary<string, IAttribute> oldState)
        {
            //Get the displayBy attribute
            var displayAttr = GetDisplayAttribute(attr, newState);

            //Get the old value
            var oldAttr = LookUp(attr, oldState);
            var oldDisplayAttr = GetDisplayAttribute(oldAttr, oldState);

            var oldValues = new Dictionary<object, int>(oldAttr.Values.Count);
            for (var index = 0; index < oldAttr.Values.Count; index++)
            {
                oldValues.Add(GetComparisonValue(oldAttr.Values[index]), index);
            }
            

            for (var i = 0; i < attr.Values.Count; i++)
            {
                var newVal = GetComparisonValue(attr.Values[i]);
                // A successful Remove means the value exists on both sides and is unchanged. After
                // this loop, the dictionary holds only values that were dropped.
                if (!oldValues.Remove(newVal))
                {
                    yield return new MetaChange
                                     {
                                         Name = NameOf(attr),
                                         Change = ChangeVerb.Added,
                                         NewValue = Serialize(attr, i),
                                         NewDisplayValue = Display(displayAttr, i),
                                         IsOid = IsNonListRelation(attr)
                                     };
                }
            }

            foreach (var i in oldValues.Values)
            {
                // Removed values are reported through NewValue and NewDisplayValue, taken from the
                // old attribute and its old display attribute at their old index.
                yield return new MetaChange
                                 {
                                     Name = NameOf(attr),
                                     Change = ChangeVerb.Removed,
                                     NewValue = Serialize(oldAttr, i),
                                     NewDisplayValue = Display(oldDisplayAttr, i),
                                     IsOid = IsNonListRelation(attr)
                                 };
            }
        }

        #endregion

        /// <summary>
        /// Creation path: no filtering beyond joined attributes, so excluded attributes and Prior
        /// are reported too. Their display-by attributes must already be in newState from the
        /// create chunking policy.
        /// </summary>
        private ICollection<MetaChange> GetChanges(Dictionary<string, IAttribute> newState)
        {
            var changedAttrs = newState.Values
                .WhereNot(IsJoined)
                .ToList();

            var changes = new List<MetaChange>();

            changedAttrs.ForEach(
                attr =>
                    {
                        if (IsMultivalue(attr))
                            changes.AddRange(GetMultivalueChanges(attr, newState));
                        else
                            changes.Add(GetSingleValueChange(attr, newState));
                    });
            return changes;
        }

        private ICollection<MetaChange> GetChanges(Dictionary<string, IAttribute> newState, Dictionary<string, IAttribute> oldState, Oid oid)
        {
            // ToList evaluates the diff once, before UpdateState below overwrites entries in both
            // dictionaries.
            var changedAttrs = newState.Values
                .Where(attr => AttrsDiffer(attr, oldState))
                .ToList();

            var multivalueRelationsWithDisplayBy = changedAttrs.Select(attr => attr.Definition)
                .Where(IsMultivalueRelation);

            // The display-by definitions of changed relations, together with the changed
            // multivalue relations themselves, are retrieved for both moments. The update chunking
            // policy does not fetch display-bys, and GetDisplayAttribute needs them.
            var selectedDisplayByAttributeDefinitions = GetDisplayByAttributeDefinitions(changedAttrs);

            var auxillaryStateSelection = DisplayByChunkingPolicy(new AttributeSelection(selectedDisplayByAttributeDefinitions
                                           .Concat(multivalueRelationsWithDisplayBy)));


            UpdateState(newState, GetAssetAttributes(oid, auxillaryStateSelection));
            // The old state is read at JustBeforeMe with the same selections, so both dictionaries
            // gain the same keys.
            UpdateState(oldState, GetAssetAttributes(oid.JustBeforeMe(), auxillaryStateSelection));

            var changes = new List<MetaChange>();
            changedAttrs.ForEach(
                attr =>
                    {
                        if (IsMultivalue(attr))
                            changes.AddRange(GetMultivalueChanges(attr, newState, oldState));
                        else
                            changes.Add(GetSingleValueChange(attr, newState, oldState));
                    });
            return changes;
        }

        /// <summary>
        /// Merges by name, and a retrieved attribute replaces any existing entry with that name.
        /// </summary>
        private void UpdateState(IDictionary<string, IAttribute> state, IDictionary<string, IAttribute> updates)
        {
            foreach (var update in updates)
            {
                state[update.Key] = update.Value;
            }
        }
        
        private IEnumerable<IAttributeDefinition> GetDisplayByAttributeDefinitions(IEnumerable<IAttribute> attrs)
        {
            return GetDisplayByAttributeDefinitions(attrs.Select(x => x.Definition));
        }

        /// <summary>
        /// Yields the display definition of each relation that has one differing from itself.
        /// Non-relations and self-displaying relations contribute nothing.
        /// </summary>
        private IEnumerable<IAttributeDefinition> GetDisplayByAttributeDefinitions(IEnumerable<IAttributeDefinition> defs)
        {
            foreach (var def in defs)
            {
                if (!IsRelation(def)) 
                    continue;

                var displayDef = GetDisplayDefinition(def);

                if ((displayDef == null) || (displayDef == def))
                    continue;

                yield return displayDef;
            }
        }

        #region Attribute Chunking

        /// <summary>
        /// This is intentionally separated from the chunking policy related stuff, to make caching easier. We cache the attrSelections
        /// keyed by the assettype and created/changed flag.
        /// </summary>
        /// <param name="assetType">The asset type of the Oid</param>
        /// <param name="isNew">True if the event corresponds to a creation, false otherwise</param>
        /// <returns>A list of AttributeSelections to be used to retrieve the asset attributes</returns>
        private IEnumerable<AttributeSelection> GetAttributeSelectionChunks(IAssetType assetType, bool isNew)
        {
            IEnumerable<AttributeSelection> attrSelections;
            var key = String.Concat(assetType.Token, isNew ? "Created" : "Changed");

            if (_attrSelectionsChunks.TryGetValue(key, out attrSelections))
                return attrSelections;

            var fullSelection = GetAttributeSelection(assetType);
            attrSelections = (isNew ? ChunkingPolicyForCreate(fullSelection) : ChunkingPolicyForUpdate(fullSelection)).ToList();
            _attrSelectionsChunks.Add(key, attrSelections);
            return attrSelections;
        }

        /// <summary>
        /// Non-multivalue definitions are split into chunks of maxAttrs, and all multivalues are
        /// appended to the first chunk. With maxAttrs 8, 10 single-value and 2 multivalue
        /// definitions give chunks of 10 (8+2) and 2. If no chunk results, the whole selection is
        /// returned as one.
        /// </summary>
        private IEnumerable<AttributeSelection> DisplayByChunkingPolicy(AttributeSelection sel)
        {
            var multivalues = sel.Where(IsMultivalue).ToList();
            var nonMultivalues = sel.WhereNot(IsMultivalue);
            var chunks = nonMultivalues.ChunksOf(maxAttrs)
                .Select((chunk, i) =>
                        new AttributeSelection(i == 0 ? chunk.Concat(multivalues) : chunk))
                        .ToList();
            if (!chunks.Any())
                return new[] { sel };
            return chunks;
        }

        /// <summary>
        /// Intention is to return only the attributes needed for calculating changes to an asset, 
        /// with an emphasis on returning smaller payloads initially, to optimize query results by grouping 
        /// the data request by its size.
        /// 
        /// Policy for chunking the attributes when the asset is NEW:
        /// First chunk:
        ///   1. All multivalue attributes.
        ///   2. All native, non-multivalue attributes.
        ///   3. Relations with a native DisplayBy, but not multivalue.
        /// Remaining chunks:
        ///   4. Relations with a multivalue DisplayBy.
        ///   5. Relations with a non-native DisplayBy.
        ///   6. All remaining attributes sorted by DisplayBy type (native, multivalue, and relation).
        /// </summary>
        private IEnumerable<AttributeSelection> ChunkingPolicyForCreate(AttributeSelection sel)
        {
            // The native-or-multivalue group, plus display-bys of any multivalue relations in it,
            // forms the first selection. Relations and their display-bys, sorted ordinally by
            // name, followed by the rest, are cut into maxAttrs-sized chunks.
            var nativeMultiAttrs = sel.Where(IsNativeOrMultivalue);
            var nativeMultiAttrsWithDisplayBy = IncludeDisplayBys(nativeMultiAttrs);

            var relations = sel.Where(def => !IsNativeOrMultivalue(def) && IsRelation(def));
            var sortedRelationsWithDisplayBy = IncludeDisplayBys(relations).OrderOrdinallyBy(def => def.Name);

            var remaining = sel.Where(def => !IsNativeOrMultivalue(def) && !IsRelation(def));

            var policy = nativeMultiAttrsWithDisplayBy // 1,2,3
                   .Concat(sortedRelationsWithDisplayBy.Concat(remaining).ChunksOf(maxAttrs)) // 4,5,6
                   .Select(chunk => new AttributeSelection(chunk));
            return policy;
        }

        /// <summary>
        /// Intention is to return only the attributes needed for calculating changes to an asset, 
        /// with an emphasis on returning smaller payloads initially, to optimize query results by grouping 
        /// the data request by its size.
        /// 
        /// Policy for chunking the attributes when the asset PRE-EXISTS:
        /// First chunk:
        ///   1. Native attributes.
        ///   2. Multivalue attributes.
        /// Remaining chunks:
        ///   3. All remaining attributes sorted by DisplayBy type (native, multivalue, and relation).
        /// </summary>
        private IEnumerable<AttributeSelection> ChunkingPolicyForUpdate(AttributeSelection sel)
        {
            // Same grouping as the create policy, but without display-bys. For changed assets
            // those are fetched later in GetChanges, and only for changed relations.
            return sel.Where(IsNativeOrMultivalue)
                   .Concat(sel.WhereNot(IsNativeOrMultivalue).ChunksOf(maxAttrs)) // 3
                   .Select(chunk => new AttributeSelection(chunk));
        }

        private IEnumerable<IAttributeDefinition> IncludeDisplayBys(IEnumerable<IAttributeDefinition> defs)
        {
            // defs is enumerated twice, once directly and once to derive display-bys, so callers
            // pass a re-enumerable sequence.
            return defs.Concat(GetDisplayByAttributeDefinitions(defs));
        }

        #endregion

        private Dictionary<string, IAttribute> GetAssetAttributes(Oid assetOid, IEnumerable<AttributeSelection> attributeChunks)
        {
            // A single query is reused, and its Selection is replaced before each Retrieve.
            // ToDictionary pulls the chunks in order, so each retrieval uses its own selection.
            // ConsiderDeleted lets a deleted asset still be read.
            var q = new Query2(assetOid) { ConsiderDeleted = true };
            return attributeChunks.SelectMany(selection =>
                {
                    q.Selection = selection;
                    // Only the first returned asset is used, and the attributes of all chunks are
                    // merged into one sequence.
                    return _services.Retrieve(q).Assets[0].Attributes;
                })
                .ToDictionary(KeyOf);
        }

        private static string KeyOf(IAttributeDefinition def)
        {
            return def.Name;
        }

        private static string KeyOf(IAttribute attr)
        {
            return KeyOf(attr.Definition);
        }

        private static IAttribute LookUp(IAttributeDefinition def, Dictionary<string, IAttribute> state)
        {
            IAttribute result;
            // The error message names the definition's token, while the dictionary key is its
            // name.
            if (!state.TryGetValue(KeyOf(def), out result))
                throw new KeyNotFoundException("Attribute " + def.Token + " not found in state dictionary.");
            return result;
        }

        private static IAttribute LookUp(IAttribute attr, Dictionary<string, IAttribute> state)
        {
            return LookUp(attr.Definition, state);
        }

        private static string NameOf(IAttribute attr)
        {
            return attr.Definition.Name;
        }

        public MetaEvent GenerateMetaEvent(Eventing.EventEntry ev)
        {
            // Takes the asset, the instigator's token, the event definition's name and the
            // creation time from the event entry.
            return GenerateMetaEvent(
                    ev.AssetOid,
                    ev.Instigator.Token,
                    ev.EventDefinition.Name,
                    ev.Created);
        }

        public MetaEvent GenerateMetaEvent(Oid assetOid, string member, string eventDefinition, DateTime timestamp)
        {
            // sw_attrs times the prior check and the choice of chunks. sw_retrieval times both
            // state retrievals and the change calculation. Both times go into the headers.
            var sw_retrieval = new Stopwatch();
            var sw_attrs = new Stopwatch();

            sw_attrs.Start();

            var hasPrior = GetHasPrior(assetOid);
            // An asset with no prior state takes the create chunking policy; otherwise the update
            // policy.
            var attrChunks = GetAttributeSelectionChunks(assetOid.AssetType, !hasPrior);

            sw_attrs.Stop();
            sw_retrieval.Start();

            var newState = GetAssetAttributes(assetOid, attrChunks);
            ICollection<MetaChange> changes;

            if (hasPrior)
            {
                // The old state uses the same chunks as the new one, which AttrsDiffer's lookups
                // depend on.
                var oldState = GetAssetAttributes(assetOid.JustBeforeMe(), attrChunks);
                changes = GetChanges(newState, oldState, assetOid);
            }
            else
            {
                changes = GetChanges(newState);
            }

            sw_retrieval.Stop();

            // Project stays the null Oid's token unless SecurityScope was retrieved. Its value is
            // then cast to Oid, and its moment is dropped.
            var scopeOid = Oid.Null;

            IAttribute projectAttr;
            if (newState.TryGetValue("SecurityScope", out projectAttr))
                scopeOid = ((Oid)projectAttr.Value).Momentless;

            // Body holds what changed and who changed it. Headers holds the scope, a fixed version
            // of 1, and the two measured times in milliseconds.
            var ev = new MetaEvent
            {
                Body = new MetaEventBody
                {
                    Member = member,
                    Asset = assetOid.Token,
                    AssetType = assetOid.AssetType.Token,
                    EventType = eventDefinition,
                    Timestamp = timestamp,
                    Changes = changes,
                    HasPrior = hasPrior
                },
                Headers = new MetaEventHeaders
                {
                    Project = scopeOid.Token,
                    Version = 1,
                    RetrievalTime = sw_retrieval.ElapsedMilliseconds,
                    AttrSelectionTime = sw_attrs.ElapsedMilliseconds
                }
            };
            return ev;
        }
    }
}
