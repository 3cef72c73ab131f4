/*
 * Shapes the saved-views menu for JSON serialization: bookmarks keyed by string, title groups,
 * texts for headers, buttons and the empty state, and a nested Urls object. Each JsonProperty
 * attribute fixes the member's camel-case key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using ElviRa.Web.DomainServices.SavedViews;

namespace ElviRa.Web.Models.SavedViews
{
    public class SavedViewsViewModel
    {
        /// <summary>
        /// The two button texts are public fields rather than properties; Newtonsoft.Json
        /// serializes both the same way.
        /// </summary>
        [JsonProperty("collapseAllButtonText")]
        public string CollapseAllButtonText;

        [JsonProperty("expandAllButtonText")]
        public string ExpandAllButtonText;

        [JsonProperty("list")]
        public Dictionary<string, SavedViewBookmark> SavedViewBookmarks { get; set; }

        [JsonProperty("titleGroups")]
        public List<string> TitleGroups { get; set; }

        [JsonProperty("elementId")]
        public string ElementId { get; set; }

        [JsonProperty("menuHeader")]
        public string MenuHeader { get; set; }

        [JsonProperty("favoritesHeader")]
        public string FavoritesHeader { get; set; }

        [JsonProperty("urls")]
        public Urls Urls { get; set; }

        [JsonProperty("favoriteIconTitle")]
        public string FavoriteIconTitle { get; set; }

        [JsonProperty("emptyStateTitle")]
        public string EmptyStateTitle { get; set; }

        [JsonProperty("emptyStateMessage")]
        public string EmptyStateMessage { get; set; }

        [JsonProperty("defaultProjectIncludedMessage")]
        public string DefaultProjectIncludedMessage { get; set; }
    }

    /// <summary>
    /// Serialized under the urls key and carries only the favorite link.
    /// </summary>
    public class Urls
    {
        [JsonProperty("favorite")]
        public string Favorite { get; set; }
    }
}
