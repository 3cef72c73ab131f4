/*
 * Re-ranks a set of selected assets by rewriting their "Order" attribute in one batch save. The
 * "RankType" text has the form Position.Within, plus a third integer part for page ranking. Oids
 * are grouped into ranking spaces by the asset type that declares the base Order attribute. Within
 * decides where the target ranks come from: the grid's full query, the top or bottom of the
 * current project scope, a page strategy, or WSJF sorting of epics. Saved oid tokens are returned
 * under "colorBloom" so the client can highlight them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets.Processors {
    public class MultiRankProcessor : GadgetParameterConsumerProcessor
    {
        private readonly IServices _services;
        private readonly IMetaModel _metaModel;
        private readonly ElviRa.Web.Config.IContextManager _contextManager;
        private readonly IResolver _resolver;
        private readonly WsjfEventSource _wsjfEvents;
        /// <summary>
        /// Receives the rank events source and logs the number of items ranked.
        /// </summary>
        private readonly RankEventSource _log;

        public MultiRankProcessor(IServices services, IMetaModel metaModel, ElviRa.Web.Config.IContextManager contextManager, IResolver resolver, WsjfEventSource wsjfEvents, RankEventSource rankEvents)
        {
            _services = services;
            _contextManager = contextManager;
            _resolver = resolver;
            _wsjfEvents = wsjfEvents;
            _log = rankEvents;
            _metaModel = metaModel;
        }

        public override string PropertyName => "MultiRank";

        protected override void InternalProcess(GadgetParameters parms, object obj)
        {
            IDictionary dict = (IDictionary) obj;

            var rankType = (string) dict["RankType"];

            IList oidTokens = (IList) dict["Oids"];
            // The multi-item event is logged only for a non-empty selection.
            if (oidTokens.Count > 0)
            {
                _log.RankedMultipleItemsEvent(oidTokens.Count);
            }

            IGridSettings settings = (IGridSettings) parms.Settings;
            OidCollection oidsToRank = HydrateOids(oidTokens);
            var rankingUpdate = GroupOidsByRankingSpace(oidsToRank);

            //parse the rankType
            string[] parts = rankType.Split('.');
            // Enum.Parse is case-sensitive here, so an unknown name throws. For example,
            // "Top.List" gives Top and List.
            var rankPosition = (RankPosition) System.Enum.Parse(typeof (RankPosition), parts[0] );
            var rankWithin = (RankWithin) System.Enum.Parse(typeof (RankWithin), parts[1]);

            RankList currentRanks = new RankList();
            var colorBloom = new List<string>();
            switch (rankWithin)
            {
                case RankWithin.List:
                    currentRanks = GetRanksForList(rankingUpdate.AssetTypes, settings.Query);
                    break;
                case RankWithin.Project:
                    currentRanks= GetRanksForProject(rankingUpdate.AssetTypes, rankPosition);
                    break;
                case RankWithin.Page:
                    // Page ranking first narrows the selection to oids that match the grid query.
                    // It then regroups them, so the strategy only sees those oids.
                    oidsToRank = FilterToTopLevel(oidsToRank, settings.Query);
                    rankingUpdate = GroupOidsByRankingSpace(oidsToRank);

                    RankItemsToPageStrategy pageStrategy = GetPageStrategy(parms, oidsToRank, parts, rankingUpdate, settings);
                    // The strategy may change the requested position before it supplies the ranks
                    // to use.
                    rankPosition = pageStrategy.AdjustPosition(rankPosition);
                    currentRanks = pageStrategy.List();
                    break;
                case RankWithin.Wsjf:
                    _wsjfEvents.RecordWsjfEvent("wsjf_ranked", parms.Settings.ProfilePath);

                    var epicType = _metaModel.GetAssetType("Epic");

                    // A selection with no epics returns without saving and without setting
                    // "colorBloom".
                    rankingUpdate.TryGetValue(epicType, out IList<Oid> epics);
                    if (epics == null)
                    {
                        return;
                    }

                    var getEpics = new Query2(epicType);
                    getEpics.Select("Wsjf");
                    getEpics.Select("Order");
                    getEpics.Include(epicType.IDAttribute, epics);

                    var response = _services.Retrieve(getEpics);
                    var epicList = response.Assets;
                    // The smallest existing Order among the selected epics is the reference point
                    // for the new ranks.
                    var minRank = epicList.Min(epic => (Rank)epic.GetAttributeValue("Order"));

                    // Missing Wsjf counts as -1 and ties fall back to Order. For example, epics
                    // with Wsjf 8/Order 30, no Wsjf/Order 10 and Wsjf 8/Order 20 sort as Order 20,
                    // Order 30, Order 10.
                    var sortedEpicList = epicList.OrderByDescending(epic =>
                        IntegerExtensions.OrElse(epic.GetAttributeValue("Wsjf"), -1d)
                        ).ThenBy(epic => epic.GetAttributeValue("Order")
                        ).Select(epic => epic.Oid).ToList();

                    var reason = "Wsjf Multi-Rank";
                    var batchSave = _services.SaveBatch(ElviRa.Services.SaveReason.ExecuteOperation, reason);
                    // Each sorted epic is saved with the rank value minRank.Before in one batch,
                    // and the batch is executed right after.
                    UpdateRank(sortedEpicList, minRank.Before, batchSave);
                    batchSave.Execute();
                    colorBloom.AddRange(sortedEpicList.Select(oid => oid.Token));

                    if (colorBloom.Count > 0)
                    {
                        parms["colorBloom"] = colorBloom;
                    }

                    return;
            }

            // Spaces that have no current rank for their type are skipped, so their oids are
            // neither saved nor highlighted.
            var save = UpdateRank(currentRanks, rankingUpdate, rankPosition, colorBloom);
            save.Execute();
            if (colorBloom.Count > 0) {
                parms["colorBloom"] = colorBloom;
            }
        }

        private OidCollection HydrateOids(IList oidTokens) {
            var oids = new OidCollection();
            foreach (string token in oidTokens) {
                oids.Add(Oid.FromToken(token, _metaModel));
            }
            return oids;
        }

        /// <summary>
        /// Oids whose type has no "Order" attribute are dropped. Subtypes that inherit the same
        /// base Order share a single space, keyed by the declaring type.
        /// </summary>
        private RankingSpaces GroupOidsByRankingSpace(IEnumerable<Oid> oids)
        {
            var rankingSpaces = new RankingSpaces();
            foreach (Oid oid in oids)
            {
                IAttributeDefinition attributeDef;
                if (oid.AssetType.TryGetAttributeDefinition("Order", out attributeDef))
                {
                    attributeDef = attributeDef.Base ?? attributeDef;
                    IList<Oid> oidList;
                    if (!rankingSpaces.TryGetValue(attributeDef.AssetType, out oidList))
                    {
                        oidList = rankingSpaces[attributeDef.AssetType] = new List<Oid>();
                    }
                    oidList.Add(oid);
                }
            }
            return rankingSpaces;
        }

        /// <summary>
        /// Runs the grid's full query with only the Order attributes selected. It collects the
        /// ranks of all returned assets and their children, then sorts each type's ranks in
        /// ascending order.
        /// </summary>
        private RankList GetRanksForList(IEnumerable<IAssetType> assetTypes, IQuerySettings querySettings)
        {
            var attrSelection = new AttributeSelection();
            foreach(IAssetType nextAssetType in assetTypes) {
                attrSelection.Add(nextAssetType.GetAttributeDefinition("Order"));
            }

            var query = QuerySettingsBuilder.BuildQuery(querySettings, QuerySettingsBuilder.Reason.FullQuery, attrSelection, null);
            AssetList currentAssets = _services.Retrieve(query).Assets;

            var result = new RankList();
            FillRankList(result, currentAssets);

            foreach (IAssetType nextType in result.Keys)
            {
                result[nextType].Sort();
            }
            return result;
        }

        private void FillRankList(RankList ranks, AssetList assets, Rank minStartingRank)
        {
            foreach (Asset nextAsset in assets)
            {
                IAttributeDefinition attributeDef;
                if (nextAsset.AssetType.TryGetAttributeDefinition("Order", out attributeDef))
                {
                    IAttribute rankAttr = nextAsset.GetAttribute(attributeDef);
                    if (rankAttr != null)
                    {
                        var rank = (Rank) rankAttr.Value;
                        if (rank < minStartingRank) // moving on if the rank which already exists is out of range
                        {
                            continue;
                        }

                        IAssetType assetType = (attributeDef.Base ?? attributeDef).AssetType;
                        ranks.Add(assetType, rank);
                    }
                }

                if (nextAsset.Children != null && nextAsset.Children.Count > 0)
                {
                    FillRankList(ranks, nextAsset.Children);
                }
            }
        }

        /// <summary>
        /// For each type, it fetches one open asset in the current scope context. Order ascending
        /// gives the lowest rank for Top, and descending gives the highest for any other position.
        /// </summary>
        private RankList GetRanksForProject(IEnumerable<IAssetType> assetTypes, RankPosition rankPosition)
        {
            var result = new RankList();
            foreach (IAssetType nextAssetType in assetTypes)
            {
                var query = new Query2(nextAssetType);
                query.Filter.Include(nextAssetType.GetAttributeDefinition("Scope"), _contextManager.ScopeContext);
                query.Filter.Exclude(nextAssetType.GetAttributeDefinition("AssetState"), AssetState.Closed);
                IAttributeDefinition rankAttributeDef = nextAssetType.GetAttributeDefinition("Order");
                query.Selection.Add(rankAttributeDef);
                query.Paging = new Paging(0, 1);
                query.OrderBy = new OrderBy(rankAttributeDef,
                                             (rankPosition == RankPosition.Top) ? Order.Ascending : Order.Descending);
                QueryResult response = _services.Retrieve(query);
                var assetRank = (Rank)response.GetOnlyAsset().GetAttributeValue(rankAttributeDef);
                result[nextAssetType] = new List<Rank> { assetRank };
            }

            return result;
        }

        /// <summary>
        /// Adds an ID filter to the grid's own query, so only ids the query returns on its asset
        /// type are kept.
        /// </summary>
        public OidCollection FilterToTopLevel(IEnumerable<Oid> ids, IQuerySettings querySettings)
        {
            var query = QuerySettingsBuilder.BuildQuery(querySettings, QuerySettingsBuilder.Reason.FullQuery, new AttributeSelection(), null);
            query.Filter.Include(query.AssetType.IDAttribute, ids);
            AssetList assetsMatchingQuerySettings = _services.Retrieve(query).Assets;
            return assetsMatchingQuerySettings.AsOidCollection();
        }

        private RankItemsToPageStrategy GetPageStrategy(GadgetParameters parms, OidCollection oidsToRank, string[] parts, RankingSpaces rankingUpdate, IGridSettings gridSettings)
        {
            // The page number defaults to 0 when "Page" is missing. The third RankType part must
            // be an integer, or int.Parse throws.
            int fullDatasetSize = GetTotalNumberOfItems(gridSettings.Query);
            int pageSize = int.Parse(gridSettings.PageSize);
            int currentPage = IntegerExtensions.OrElse(parms["Page"], 0);

            var strategy = _resolver.Resolve<RankItemsToPageStrategy>();
            strategy.Initialize(oidsToRank.Count, int.Parse(parts[2]), gridSettings.Query, rankingUpdate.AssetTypes, pageSize,
                                currentPage, fullDatasetSize);

            return strategy;
        }

        private int GetTotalNumberOfItems(IQuerySettings querySettings)
        {
            var query = QuerySettingsBuilder.BuildQuery(querySettings, QuerySettingsBuilder.Reason.FullQuery, new AttributeSelection(), null);
            // The query selects no attributes, so only the total available count is used.
            return _services.Retrieve(query).TotalAvailable;
        }

        /// <summary>
        /// Only adds saves to the batch, and the caller must execute it. Each oid in a space is
        /// given that space's single chosen rank.
        /// </summary>
        private ElviRa.Services.IBatchSave UpdateRank(RankList currentRanks, RankingSpaces rankingUpdate, RankPosition rankPosition, IList<string> colorBloom)
        {
            ElviRa.Services.IBatchSave result = _services.SaveBatch(ElviRa.Services.SaveReason.ExecuteOperation, "Multi-Rank");
            foreach (var nextRankingSpace in rankingUpdate.Items)
            {
                Rank rankToUse;
                IEnumerable<Oid> allOids = nextRankingSpace.Oids;
                if (currentRanks.TryGetRank(nextRankingSpace.AssetType, rankPosition, out rankToUse))
                {
                    UpdateRank(allOids, rankToUse, result);
                    colorBloom.AddRange(allOids.Select(oid => oid.Token));
                }
            }
            return result;
        }

        private static void UpdateRank(IEnumerable<Oid> oids, Rank rank, ElviRa.Services.IBatchSave batch)
        {
            oids.ForEach(oid => UpdateRank(oid, rank, batch));
        }

        private static void UpdateRank(Oid oid, Rank rank, ElviRa.Services.IBatchSave batch)
        {
            // A new asset object carries only the Order value, so the save writes that attribute
            // alone.
            var asset = new StandardAsset(oid);
            asset.SetAttributeValue("Order", rank);
            batch.SaveAsset(asset);
        }

        /// <summary>
        /// Walks assets and their children recursively. It adds every non-null Order value under
        /// the type that declares the base Order attribute.
        /// </summary>
        private static void FillRankList(RankList ranks, IEnumerable<Asset> assets)
        {
            foreach (Asset nextAsset in assets)
            {
                IAttributeDefinition attributeDef;
                if (nextAsset.AssetType.TryGetAttributeDefinition("Order", out attributeDef))
                {
                    IAttribute rankAttr = nextAsset.GetAttribute(attributeDef);
                    if (rankAttr != null)
                    {
                        var rank = (Rank)rankAttr.Value;
                        IAssetType assetType = (attributeDef.Base ?? attributeDef).AssetType;
                        ranks.Add(assetType, rank);
                    }
                }
                if (nextAsset.Children != null && nextAsset.Children.Count > 0)
                {
                    FillRankList(ranks, nextAsset.Children);
                }
            }
        }
    }
}
