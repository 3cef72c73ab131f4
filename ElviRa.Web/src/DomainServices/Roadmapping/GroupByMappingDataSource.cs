/*
 * Supplies an asset's group-by entries from one relation attribute. GetSelection lists what must
 * be loaded, and GetValue turns the loaded related assets into GroupByItem objects.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices.DependencyBoard;

namespace ElviRa.Web.DomainServices.Roadmapping
{
    public class GroupByMappingDataSource : IMappingDataSource
    {
        private readonly IAttributeDefinition _relation;

        public GroupByMappingDataSource(IAttributeDefinition relation) {
            _relation = relation;
        }

        public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType) {
            var related = Helper.GetRelatedValuesNeededAttributes(_relation);
            return _relation.Concat(related);
        }

        public object GetValue(Asset asset) {
            var relationValue = asset.GetAttribute(_relation).Values;
            // No value, or a first value equal to Oid.Null, yields an empty array. Otherwise each
            // related asset gives its token and its name, or an empty string when the name is
            // absent.
            if (relationValue.Count == 0 || (Oid)relationValue[0] == Oid.Null) return new GroupByItem[] { };
            return Helper.BuildRelatedValuesList(_relation, asset).Select(related => new GroupByItem {OidToken = related.Oid.Token, Name = related.GetAttributeValueOrDefault<string>(related.AssetType.NameAttribute, string.Empty)}).ToList();
        }
    }
}
