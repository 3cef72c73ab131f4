/*
 * Builds a filter string from the requested show flags, followed by a term that excludes several
 * asset types. The string is rebuilt on each ToString call and on each implicit conversion to
 * string.
 */
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Search {
    public class SearchableFromFilter {
        private readonly SearchRequestShow _showItems;
        private static readonly string[] _excludedAssetTypes = { "Goal", "Message", "Budget", "Roadmap", "OkrSession", "Okr" };
        /// <summary>
        /// Joining with the separator "','" gives
        /// AssetType!='Goal','Message','Budget','Roadmap','OkrSession','Okr'.
        /// </summary>
        private static readonly string ExcludedAssetsFilter = string.Format("AssetType!='{0}'", _excludedAssetTypes.Join("','"));

        public SearchableFromFilter(SearchRequestShow showItems) {
            _showItems = showItems;
        }

        public override string ToString() {
            // Every state term ends with ";", so it joins directly onto the exclusion term.
            return AssetStateFilter() + ExcludedAssetsFilter;
        }

        public static implicit operator string(SearchableFromFilter filter) {
            return filter.ToString();
        }

        private string AssetStateFilter() {
            // Cases match exact flag combinations only. Open alone, no flags, or any unlisted
            // value falls to the default: IsInactive false and IsDeleted false.
            switch(_showItems) {
                case SearchRequestShow.Closed:
                    return "IsClosed='True';IsDeleted='False';";
                case SearchRequestShow.Deleted:
                    return "IsDeleted='True';";
                case SearchRequestShow.Open | SearchRequestShow.Closed:
                    return "IsDead='False';IsDeleted='False';";
                case SearchRequestShow.Open | SearchRequestShow.Deleted:
                    // "|" joins alternatives. For example, Open plus Deleted keeps items whose
                    // IsInactive is false, or whose IsDeleted is true.
                    return "(IsInactive='False'|IsDeleted='True');";
                case SearchRequestShow.Closed | SearchRequestShow.Deleted:
                    return "(IsClosed='True'|IsDeleted='True');";
                case SearchRequestShow.Open | SearchRequestShow.Closed | SearchRequestShow.Deleted:
                    return "(IsDead='False'|IsDeleted='True');";
                default: // Open
                    return "IsInactive='False';IsDeleted='False';";
            }
        }
    }
}
