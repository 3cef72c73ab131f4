/*
 * Maps a SavedView asset to its name, page, payload id, favorite flag, and its scope reference
 * with the scope's name.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.SavedViews
{
    [AssetType("SavedView")]
    public class SavedView : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Page")]
        public string Page { get; set; }

        [AttributeDefinition("Payload")]
        public Guid PayloadID { get; set; }

        [AttributeDefinition("IsFavorite")]
        public bool IsFavorite { get; set; }

        [AttributeDefinition("Scope")]
        public string Scope { get; set; }

        [AttributeDefinition("Scope.Name")]
        public string ScopeName { get; set; }

        /// <summary>
        /// True when Scope differs from the null Oid token, meaning the view is tied to a scope.
        /// </summary>
        public bool IncludesScope() {
            return Scope != Oid.Null.Token;
        }
    }
}
