/*
 * Summarizes an import result: a heading, a save flag, per-asset-type counts and a total.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Import 
{
    public class ImportSuccessModel
    {
        public ImportSuccessModel()
        {
            // Starts with an empty list so views can enumerate it without a null check.
            AssetsImported = new List<ImportAssetSummary>();
        }

        public string Heading { get; set; }

        public bool HasAnySaves { get; set; }

        public List<ImportAssetSummary> AssetsImported { get; set; }

        /// <summary>
        /// Set separately. Nothing here sums it from AssetsImported.
        /// </summary>
        public int ImportTotalCount { get; set; }
    }

    public class ImportAssetSummary
    {
        public int Count { get; set; }
        public string AssetType { get; set; }
    }
}
