/*
 * Finds the valid values for a relation by querying its related asset type, filtered by the token
 * that ValidValuesHelper builds from the asset and the relation. The result is sorted ascending by
 * orderBy, or by the type's default order attribute, and teamOid plays no part.
 */
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Querying;
using ElviRa.Retrieval;

namespace ElviRa.ValidValues
{
    public class SchemeValidValueStrategy : IValidValueStrategy
    {
        private IRetrieveData _retriever;
        private IMetaModel _meta;

        public SchemeValidValueStrategy(IRetrieveData retriever, IMetaModel meta) {
            _retriever = retriever;
            _meta = meta;
        }

        public AssetList RetrieveForAsset(Asset asset, IAttributeDefinition relation, IEnumerable<IAttributeDefinition> selection, IAttributeDefinition orderBy, Oid teamOid = null) {
            try {
                AttributeSelection attributeSelection = new AttributeSelection(selection);
                Query2 query = new Query2(relation.RelatedAssetType) {Selection = attributeSelection};

                var filter = ValidValuesHelper.GetValidValuesFilter2(asset, relation);
                // The token is parsed against the related asset type, since that is the type being
                // queried.
                query.Filter2.FromToken(filter, relation.RelatedAssetType);
                query.OrderBy = new OrderBy(orderBy ?? relation.RelatedAssetType.DefaultOrderByAttribute, Order.Ascending);

                var result = _retriever.Retrieve(query);

                return result.Assets;
            } catch {
                return null;
            }
        }
    }
}
