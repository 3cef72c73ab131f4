/*
 * Maps an issue asset's name, description and scope, and keeps two lists of items it blocks, split
 * by whether the item's token starts with "Epic". Adding and removing both go through
 * GetAssetTypeSpecificList, so a token is always removed from the same list it was added to.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Issue")]
    public class Issue : DTO
    {
        [AttributeDefinition("Name")]
        public string Title { get; set; }

        [AttributeDefinition("Description")]
        public string Description { get; set; }

        [AttributeDefinition("Scope.Name")]
        public string Scope { get; set; }

        [AttributeDefinition("Scope")]
        public string ScopeOid { get; set; }

        public ElviRa.AssetState AssetState { get; set; }

        public List<string> BlockedPrimaryWorkitems { get; set; }

        public List<string> BlockedEpics { get; set; }

        public void AddBlockedItem(string blockedItem)
        {
            GetAssetTypeSpecificList(blockedItem).Add(blockedItem);
        }

        public void RemoveBlockedItem(string blockedItem)
        {
            GetAssetTypeSpecificList(blockedItem).Remove(blockedItem);
        }

        /// <summary>
        /// Uses an ordinal prefix test: a token beginning "Epic" goes to BlockedEpics, any other
        /// token to BlockedPrimaryWorkitems. The chosen list must be assigned before either call,
        /// since nothing here creates it.
        /// </summary>
        private List<string> GetAssetTypeSpecificList(string blockedItem)
        {
            if (blockedItem.StartsWithOrdinal("Epic"))
            {
                return BlockedEpics;
            }

            return BlockedPrimaryWorkitems;
        }
    }
}
