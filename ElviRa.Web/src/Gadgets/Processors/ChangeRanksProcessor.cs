/*
 * Applies a batch of rank changes sent from a grid. ChangeRanksProcessor turns the request into a
 * map from asset Oid to desired 1-based rank and loads the grid's assets sorted by Order.
 * RerankService merges the moved items into the unchanged sequence and reports which existing item
 * the merged run follows. The processor then stages a new Order for each writable item in that run
 * from that neighbour, saves them in one batch, and lists the client's tokens under colorBloom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets.Processors {
    using System.Collections;

    using static ElviRa.Services;

    public class RerankService {

        public class Result<K> {
            public Result(IList<K> changesList, int anchorIndex, int changesStart) {
                this.changesList = changesList;
                this.anchorIndex = anchorIndex;
                this.changesStart = changesStart;
            }

            public IList<K> changesList { get; private set; }
            public int anchorIndex { get; private set; }
            public int changesStart { get; private set; }
        }

        /// <summary>
        /// Unchanged items keep their original order; changed ones are sorted by desired rank, ties
        /// keeping input order. Unchanged items that fill ranks before the first desired rank are
        /// skipped, and anchorIndex is the original index of the last one skipped, or -1 if none.
        /// Example: A,B,C,D with D wanting rank 2 skips A (anchor 0, changesStart 2) and returns
        /// just [D]; unchanged items after the last change are left out.
        /// </summary>
        public Result<T> Rerank<T>(IEnumerable<T> initialOrderItems, Func<T, bool> hasChangedRank, Func<T, int> getDesiredRank)
        {
            var pairs = initialOrderItems.Select((item, originalIndex) => new { item, originalIndex });
            var itemsUnchanged = from pair in pairs where !hasChangedRank(pair.item) select pair;
            var itemsChanged = from item in initialOrderItems where hasChangedRank(item) select new { item, desiredRank = getDesiredRank(item) };
            var itemsChangedSortedByRank = from change in itemsChanged orderby change.desiredRank select change;

            var interleavedList = new List<T>();

            int anchorIndex = -1;
            int changesStartIndex;

            using (var itUnchanged = itemsUnchanged.GetEnumerator())
            using (var itChangedSorted = itemsChangedSortedByRank.GetEnumerator()) {
                
                var anyChangedItems = itChangedSorted.MoveNext();
                if (!anyChangedItems)
                    return new Result<T>(new T[]{}, 0, 1);

                var moreUnchangedAvailable = itUnchanged.MoveNext();
                    
                // check how many unchanged items we need to take from the start
                int currentRank = 1;

                // Each skipped unchanged item fills one rank ahead of the first change; if
                // unchanged items run out first, the anchor is the last of them and every change
                // is appended after it.
                while (moreUnchangedAvailable && currentRank < itChangedSorted.Current.desiredRank)
                {
                    currentRank++;
                    anchorIndex = itUnchanged.Current.originalIndex;
                    moreUnchangedAvailable = itUnchanged.MoveNext();
                }

                changesStartIndex = currentRank;

                // An unchanged item is placed while the running rank is below the next change's
                // desired rank, otherwise the change is placed. Example: A,B,C,D,E with D to 1 and
                // B to 4 gives [D, A, C, B] with anchor -1.
                while (moreUnchangedAvailable && anyChangedItems) {
                    if (currentRank < itChangedSorted.Current.desiredRank) {
                        // take next unchanged
                        interleavedList.Add(itUnchanged.Current.item);
                        currentRank += 1;
                        moreUnchangedAvailable = itUnchanged.MoveNext();
                    } else {
                        // take next changed
                        interleavedList.Add(itChangedSorted.Current.item);
                        currentRank += 1;
                        anyChangedItems = itChangedSorted.MoveNext();
                    }                    
                }

                // consume
                while (anyChangedItems) {
                    interleavedList.Add(itChangedSorted.Current.item);
                    anyChangedItems = itChangedSorted.MoveNext();
                }
            }

            return new Result<T>(interleavedList, anchorIndex, changesStartIndex);

        }
        
    }

    public class ChangeRanksProcessor : GadgetParameterConsumerProcessor {
        readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly RankEventSource _log;

        public ChangeRanksProcessor(IServices services, IMetaModel meta, RankEventSource insights) {
            _services = services;
            _meta = meta;
            _log = insights;
        }

        public override string PropertyName {
            get { return "ChangeRanks"; }
        }

        protected override void InternalProcess(GadgetParameters parms, object obj) {

            var updateRanksHash = obj as IDictionary;
            // just log everything we got here (but not if we got either nothing or garbage)... this is not really responsibility of this piece of code
            if (updateRanksHash == null || updateRanksHash.Count == 0) {
                return;
            }

            // Keys must be token strings and values boxed ints, or the casts throw; tokens are
            // parsed with the meta model, so desiredRanks is keyed by Oid.
            var desiredRanks = updateRanksHash.Cast<DictionaryEntry>()
                .ToDictionary(kv => Oid.FromToken((string) kv.Key, _meta), kv => (int) kv.Value);

            _log.ChangedBatchRanksEvent("notflix", desiredRanks.Count);

            var colorBloomsTokens = new List<string>();

            var query = BuildQuery(parms);

            // The Order and IsReadOnly definitions come from the first key's asset type and are
            // used for the whole query.
            var sampleOid = desiredRanks.Keys.First();
            var orderAttrDef = AttributeDefinitionOf(sampleOid, "Order");
            var readOnlyAttrDef = AttributeDefinitionOf(sampleOid, "IsReadOnly");

            query.Selection.Add(orderAttrDef, readOnlyAttrDef);
                    
            // Sorting by Order ascending makes list position match current rank, which is what
            // desired ranks are counted against.
            query.OrderBy = new OrderBy(orderAttrDef, Order.Ascending);
            var currentOrderedAssets = _services.Retrieve(query).Assets;

            // testRank is both the default for a missing Order and the value compared against, so
            // unranked assets drop out before positions are counted.
            var testRank = new Rank(DB.Null);
            //make sure items without an order don't get included in the ranking
            var orderedAssets = currentOrderedAssets.Where(asset => !asset.GetAttributeValueOrDefault(orderAttrDef, testRank).Equals(testRank)).ToList();

            if (orderedAssets.Count == 0) {
                return;
            }

            var orderedAssetTPs = orderedAssets.Select(asset => new{Oid=asset.Oid, Rank=(Rank)asset.GetAttributeValue(orderAttrDef),IsReadOnly=(bool)asset.GetAttributeValue(readOnlyAttrDef)});
            
            // Only assets in the grid's current result can move; desired-rank keys not found there
            // are ignored.
            var d = new RerankService().Rerank(orderedAssetTPs, asset => desiredRanks.ContainsKey(asset.Oid), asset => desiredRanks[asset.Oid]);

            // With anchor -1 the changes start at rank 1, so the run starts just before the top
            // asset; otherwise it starts just after the anchor asset.
            Rank rank = d.anchorIndex == -1
                            ? ((Rank)orderedAssets.First().GetAttributeValue(orderAttrDef)).Before
                            : ((Rank)orderedAssets[d.anchorIndex].GetAttributeValue(orderAttrDef)).After;

            //nothing gets saved here... we just stage it up
            var batch = _services.SaveBatch(ElviRa.Services.SaveReason.SaveAsset, "ChangeRanks");
            // The staged rank value is reassigned only at read-only items, which keep their own
            // Order and move the value to just after it for the items that follow.
            foreach (var asset in d.changesList) {
                if (asset.IsReadOnly) {
                    rank = asset.Rank.After;
                } else {
                    UpdateRank(asset.Oid, rank, batch);

                    // Unchanged items interleaved in the run are staged too, but only tokens the
                    // client sent are reported for color blooming.
                    if (updateRanksHash.Contains(asset.Oid.Token))
                        colorBloomsTokens.Add(asset.Oid.Token);
                }
            }

            // commit asset list changes
            batch.Execute();

            // whoever takes this office task color-blooms some of saved values - set them up
            if (colorBloomsTokens.Count > 0)
            {
                parms["colorBloom"] = colorBloomsTokens;
            }
        }

        private static IAttributeDefinition AttributeDefinitionOf(Oid oid, string name) {
            var ad = oid.AssetType.GetAttributeDefinition(name);
            return ad.Base ?? ad;
        }

        private static IQuery2 BuildQuery(GadgetParameters parms) {
            var querySetting = ((IGridSettings)parms.Settings).Query;

            var reason = QuerySettingsBuilder.Reason.ContextInfo | QuerySettingsBuilder.Reason.FilterInfo;
            return QuerySettingsBuilder.BuildQuery(querySetting, reason, null, null);
        }

        private static void UpdateRank(Oid oid, Rank rank, ElviRa.Services.IBatchSave batch) {
            var asset = new StandardAsset(oid);
            asset.SetAttributeValue("Order", rank);
            batch.SaveAsset(asset);
        }
    }
}
