/*
 * Container for one quick search, holding the term, the asset links grouped by type token, the
 * type tokens, the counts per type and the helper used to highlight terms.
 */
namespace ElviRa.Web.Models.UI
{
    using System.Collections.Generic;
    using ElviRa.Web.Util;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Visibility;

    public class QuickSearchResults
    {
        public string SearchTerm { get; set; }
        
        public IDictionary<string, IEnumerable<AssetLink>> AssetLinksByAssetTypeToken { get; set; }

        public IEnumerable<string> AssetTypeTokens { get; set; }

        public IDictionary<string, int> AssetCountByType { get; set; }

        public SearchHelper SearchHelper { get; set; }
    }
}
