/*
 * Searches assets by text, either without limits or capped per asset type with total counts.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;
using ElviRa.Web.Services;

namespace ElviRa.Web.DomainServices {
	public interface ISearchService {
		IList<AssetPick> Search(string searchText);
		PicksAndTotalCounts SearchWithLimits(string searchText, int limitByAssetType);
	}
}
