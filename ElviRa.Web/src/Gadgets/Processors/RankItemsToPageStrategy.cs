/*
 * Finds the rank beside which items moved across pages should land. Initialize stores the paging
 * state and must precede List and AdjustPosition. List fetches the one asset at the ordinal
 * computed by RankToPage and collects its Order rank per asset type, and AdjustPosition says
 * whether to rank above or below it.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets.Processors
{
	public class RankItemsToPageStrategy
	{
		private IEnumerable<IAssetType> _assetTypes;
		private IQuerySettings _querySettings;
		private int _pageSize;
		private int _destinationPage;
		private int _currentPage;
		private int _numberOfItemsBeingMoved;
		private readonly IServices _services;
		private int _totalNumberOfItems;

		public RankItemsToPageStrategy(IServices services)
		{
			_services = services;
		}

		public void Initialize(int numberOfItemsBeingMoved, int destinationPage, IQuerySettings querySettings, IEnumerable<IAssetType> assetTypes, int pageSize, int currentPage, int totalNumberOfItems)
		{
			_numberOfItemsBeingMoved = numberOfItemsBeingMoved;
			_destinationPage = destinationPage;
			_querySettings = querySettings;
			_assetTypes = assetTypes;
			_pageSize = pageSize;
			_currentPage = currentPage;
			_totalNumberOfItems = totalNumberOfItems;
		}

		public RankList List()
		{
			AssetList assets = GetRelativeAsset();
			var ranks = new RankList();
			FillRankList(ranks, assets);
			return ranks;
		}

		private AssetList GetRelativeAsset()
		{
			var selection = new AttributeSelection();
			_assetTypes.ForEach(assetType => selection.Add(assetType.GetAttributeDefinition("Order")));
			var query = QuerySettingsBuilder.BuildQuery(_querySettings, QuerySettingsBuilder.Reason.FullQuery, selection, null);
			// With page size 1, the query returns only the asset at the computed ordinal; for
			// example, current page 0, destination 2, 25 per page and 3 items moving gives
			// 2*25+3-1 = 52, which is clamped to 39 if only 40 items exist.
			query.Paging.Size = 1;

			int rankIdx = new RankToPage().CalculateRankOrdinal(_currentPage, _destinationPage, _totalNumberOfItems, _pageSize, _numberOfItemsBeingMoved);

			query.Paging.Start = rankIdx;

			return _services.Retrieve(query).Assets;
		}

		private static void FillRankList(RankList ranks, IEnumerable<Asset> assets)
		{
			assets.ForEach(asset => AddRank(asset, ranks));
		}

		private static void AddRank(Asset asset, RankList ranks)
		{
			IAttribute rank;
			if (asset.TryGetAttribute("Order", out rank))
			{
				// Ranks are keyed by the asset type of the base Order definition when there is
				// one, so derived types share their base's list.
				IAssetType assetType = (rank.Definition.Base ?? rank.Definition).AssetType;
				ranks.Add(assetType, (Rank)rank.Value);
			}
		}

		public RankPosition AdjustPosition(RankPosition newPosition)
		{
			// Top when the destination page is at or before the current page, Bottom when moving
			// forward.
			return new RankToPage().DeterminePosition(_currentPage, _destinationPage);
		}
	}
}
