/*
 * Finds valid values for List-typed relations, scoped to a team. It queries the related asset type
 * for assets whose AssetState is not Closed and whose Team equals a bound $Team parameter. The
 * team comes from teamOid when one is given, otherwise from the asset's Team attribute. Null is
 * returned when the related type is not a List, when teamOid prints as "NULL", or when the asset
 * has no usable Team.
 */
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Querying;
using ElviRa.Retrieval;

namespace ElviRa.ValidValues
{
    public class TeamValidValueStrategy: IValidValueStrategy
    {
        private IRetrieveData _retriever;
        private IMetaModel _meta;

        public TeamValidValueStrategy(IRetrieveData retriever, IMetaModel meta) {
            _retriever = retriever;
            _meta = meta;
        }

        public AssetList RetrieveForAsset(Asset asset, IAttributeDefinition relation, IEnumerable<IAttributeDefinition> selection, IAttributeDefinition orderBy, Oid teamOid = null) {
            object teamOidAttrValue = teamOid;
            if (!relation.RelatedAssetType.Is(_meta.GetAssetType("List")) ||
                (teamOid != null && teamOid.ToString() == "NULL")) {
                return null;
            }

            if (teamOid == null) {
                // Without an explicit teamOid, the asset must carry a Team value that is not a
                // null Oid.
                if (!asset.TryGetAttributeValue("Team", out teamOidAttrValue) || ((Oid)teamOidAttrValue).IsNull) {
                    return null;
                }
            }

            AttributeSelection attributeSelection = new AttributeSelection(selection);
            Query2 query = new Query2(relation.RelatedAssetType) {Selection = attributeSelection};

            // Both conditions sit in one token, and the team is referenced as a parameter rather
            // than written into the text.
            query.Filter2.FromToken($"AssetState!='Closed';Team=$Team", relation.RelatedAssetType);

            if (teamOid != null) {
                teamOidAttrValue = teamOid;
            }
            // Binds the explicit teamOid when one was given, otherwise the Team value read from
            // the asset.
            query.FilterContext.Add("$Team", (Oid)teamOidAttrValue);
            // Sorted ascending by orderBy, or by the related type's default order attribute when
            // none is given.
            query.OrderBy = new OrderBy(orderBy ?? relation.RelatedAssetType.DefaultOrderByAttribute, Order.Ascending);

            var result = _retriever.Retrieve(query);

            return result.Assets;
        }
    }
}
