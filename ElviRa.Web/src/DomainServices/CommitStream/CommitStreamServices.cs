/*
 * Reads an asset's Number and its children's Numbers in one attribute fetch and returns them in a
 * single ArrayList, with the asset's own number first. The attribute definitions are named from
 * the oid's asset type token, so a type token T yields "T.Number" and "T.Children.Number".
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Web.DomainServices.CommitStream
{
    public class CommitStreamServices : ICommitStreamServices
    {
        private readonly IMetaModel _metaModel;
        private readonly IFetchAttributeBag _attributeValueFetcher;

        public CommitStreamServices(IMetaModel metaModel, IFetchAttributeBag attributeValueFetcher)
        {
            _metaModel = metaModel;
            _attributeValueFetcher = attributeValueFetcher;
        }

        public ArrayList GetAssetAndChildNumbers(Oid oid)
        {
            IAttributeDefinition assetNumberAttributeDefinition = _metaModel.GetAttributeDefinition($"{oid.AssetType.Token}.Number");
            IAttributeDefinition childAssetNumberAttributeDefinition = _metaModel.GetAttributeDefinition($"{oid.AssetType.Token}.Children.Number");

            IGetAttributeBag getAttributeBag = _attributeValueFetcher.Retrieve(oid, new[] {
                assetNumberAttributeDefinition, childAssetNumberAttributeDefinition
            });

            var assetNumber = getAttributeBag.GetAttributeValue("Number").ToString();
            IList assetChildrenNumbers = getAttributeBag.GetAttributeValues("Children.Number");

            var assetNumbers = new ArrayList();
            assetNumbers.Add(assetNumber);
            // Child numbers follow the asset's own number, in the order the attribute bag returns
            // them.
            assetNumbers.AddRange(assetChildrenNumbers);
            return assetNumbers;
        }
    }
}
