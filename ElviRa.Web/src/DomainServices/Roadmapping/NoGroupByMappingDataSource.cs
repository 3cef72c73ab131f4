/*
 * Requests no attributes and always returns an empty GroupByItem array, the same shape
 * GroupByMappingDataSource gives when the relation has no value.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices.DependencyBoard;

namespace ElviRa.Web.DomainServices.Roadmapping
{
    public class NoGroupByMappingDataSource : IMappingDataSource
    {
        public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType) {
            return new List<IAttributeDefinition>();
        }

        public object GetValue(Asset asset) {
            return new GroupByItem[] { };
        }
    }
}
