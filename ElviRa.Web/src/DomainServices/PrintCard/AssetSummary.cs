/*
 * Carries a total count and counts keyed by asset type token.
 */
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices.PrintCard
{
    public class AssetSummary
    {
        public int TotalCount;
        public Dictionary<string, int> PerAssetSummary = new Dictionary<string, int>();
    }
}
