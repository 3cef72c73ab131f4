using ElviRa.Localization;

namespace ElviRa.Web.Models {
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Used for partial views that need to delete published assets.
    /// </summary>
    public class DeletePublishedViewModel {
        /// <summary>
        /// Token naming the list of assets the partial view is to delete.
        /// </summary>
        public string AssetListContextToken { get; set; }
        public V1LocalizableString Instructions { get; set; }
        public string ItemsProfilePath { get; set; }
    }
}
