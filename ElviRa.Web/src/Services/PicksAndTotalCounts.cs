/*
 * Groups a list of asset picks with a total count per asset type and the set of asset types
 * involved.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.Services
{
    public class PicksAndTotalCounts
    {
        public IList<AssetPick> Picks { get; set; }
        public IDictionary<string, int> TotalAssetCountByType { get; set; }
        public IEnumerable<string> AssetTypes { get; set; }
    }
}
