/*
 * Moves one asset's rank attribute so it sits just before or just after another asset's rank. The
 * single argument pair names the direction and the other asset. Both assets are read in one query,
 * then the updated asset is saved.
 */
extern alias V1Contract;

using System.Collections.Generic;
using ElviRa;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.AssetRepository.Bulk.Updaters
{
    public class RankAttributeTypeUpdater : IBulkAttributeTypeUpdater
    {
        private IMetaModel _metaModel;
        private IServices _services;

        public AttributeType AttributeType
        {
            get
            {
                return AttributeType.Rank;
            }
        }

        public RankAttributeTypeUpdater(IMetaModel metaModel, IServices services)
        {
            _metaModel = metaModel;
            _services = services;
        }

        public void Update(Oid assetToUpdateOid, IAttributeDefinition attribDef, IDictionary<string, object> args)
        {
            // Only the first key and value of args are read. If args is empty, Enumerable.First
            // throws InvalidOperationException.
            string keyToken = System.Linq.Enumerable.First<string>(args.Keys);
            string valueAsString = System.Linq.Enumerable.First<object>(args.Values).ToString();

            Oid otherRankOid = Oid.FromToken(valueAsString, _metaModel);
            // Could be different asset type from asset being updated that we use for the lookup ... 
            IAttributeDefinition matchingAttribDef = attribDef.Base ?? attribDef;
            // If either asset's type does not derive from the attribute's asset type, the method
            // returns without querying or saving anything.
            if (assetToUpdateOid.AssetType.Is(matchingAttribDef.AssetType) && otherRankOid.AssetType.Is(matchingAttribDef.AssetType))
            {
                Query2 query = new Query2(assetToUpdateOid.AssetType.Root);
                query.Selection.Add(matchingAttribDef);
                // One query by ID fetches both assets, so the indexers on the next lines expect
                // both oids to be in the result.
                query.Filter2.AddOperatorTerm(OpType.EqualsIgnoreCase, true, assetToUpdateOid.AssetType.Root.IDAttribute, new Oid[]{assetToUpdateOid, otherRankOid});
                QueryResult result = _services.Retrieve(query);

                Asset assetToUpdate = result.Assets[assetToUpdateOid];
                Asset otherRankAsset = result.Assets[otherRankOid];
                Rank assetToUpdateRank = new Rank(otherRankAsset.GetAttributeValue(matchingAttribDef));
                // A key of "before", in any letter case, picks Before. Any other key picks After.
                Rank newRank = keyToken.EqualsIgnoringCase("before") ? assetToUpdateRank.Before : assetToUpdateRank.After;
                assetToUpdate.SetAttributeValue(matchingAttribDef, newRank);
                _services.Save(assetToUpdate, AssetRepositoryConstants.ServicesSaveComment);
            }
        }
    }
}
