/*
 * Adds full-text or tag search and a default sort to IQuery2 queries. Both find methods share one
 * helper. It gathers matching attribute definitions from every concrete type under the query
 * type's root and lets deleted assets match.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Contract;

namespace ElviRa.Search {
    public class SearchQueryBuilder : ISearchQueryBuilder {

        private void InternalApplyFind(IQuery2 query, string searchTerm, System.Func<IAttributeDefinition, bool> attributeFilter) {
            // A null term leaves the query unchanged; an empty string still applies a find.
            if(searchTerm == null) {
                return;
            }
            var findAttributes = new List<IAttributeDefinition>();
            foreach(var assetType in query.AssetType.Root.ConcreteAssetTypes) {
                var searchableAttributes = assetType.GetAllAttributeDefinitions().Where(attributeFilter);
                // Where a definition has a Base, the inherited definition is used; duplicates
                // across types are not removed.
                findAttributes.AddRange(searchableAttributes.Select(def => def.Base ?? def));
            }
            query.Find = new QueryFind(new AttributeSelection(findAttributes), searchTerm);
            // Deleted assets are allowed to match the find.
            query.ConsiderDeleted = true;
        }

        public void ApplyFind(IQuery2 query, string searchTerm) {
            InternalApplyFind(query, searchTerm, def => def.IsSearchable);
        }

        public void ApplyTagFind(IQuery2 query, string searchTerm) {
            InternalApplyFind(query, searchTerm, def => def.Name == "TaggedWith");
        }

        public void ApplyDefaultOrderBy(IQuery2 query) {
            // Applies only when no order is set, sorting by ChangeDate with the newest first.
            if(query.OrderBy == OrderBy.Empty) {
                query.OrderBy = new OrderBy(
                    query.AssetType.GetAttributeDefinition("ChangeDate"),
                    Order.Descending);
            }
        }
    }
}
