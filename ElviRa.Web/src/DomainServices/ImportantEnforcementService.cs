/*
 * Works out whether the important fields a scheme requires are filled in on a set of assets.
 * Scheme assets are turned into Scheme models holding their related asset tokens, important field
 * tokens and close flag. IsResolvedByOidToken then queries the related assets with only the
 * important attributes selected and labels each token RESOLVED, UNRESOLVED or
 * UNRESOLVEDCHILDITEMS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Models.ImportantFields;

namespace ElviRa.Web.DomainServices
{
    public class ImportantEnforcementService : IImportantEnforcementService
    {
        private readonly IAttributeDefinition _importantFieldsAttrDef;
        private readonly IAttributeDefinition _isRequiredAtCloseAttrDef;
        private readonly ElviRa.Meta.IMetaModel _meta;
        private readonly IDataRetriever _dataRetriever;

        public ImportantEnforcementService(ElviRa.Meta.IMetaModel meta, IDataRetriever dataRetriever)
        {
            _meta = meta;
            _dataRetriever = dataRetriever;
            _importantFieldsAttrDef = _meta.GetAttributeDefinition("Scheme.ImportantFields");
            _isRequiredAtCloseAttrDef = _meta.GetAttributeDefinition("Scheme.IsRequiredAtClose");
        }

        public IDictionary<string, Scheme> AssetsByScheme(IEnumerable<Asset> schemes)
        {
            // Keys are scheme oid tokens, so two schemes with the same token make ToDictionary
            // throw. IsRequiredAtClose is unboxed directly and must hold a bool.
            return schemes.ToDictionary(
                key => key.Oid.Token,
                scheme => new Scheme
                {
                    OidToken = scheme.Oid.Token,
                    RelatedOidTokens = scheme.Children.Select(asset => asset.Oid.Token).ToList(),
                    ImportantFields = scheme.GetAttributeValues(_importantFieldsAttrDef).Cast<String>(),
                    IsRequiredAtClose = (bool)scheme.GetAttributeValue(_isRequiredAtCloseAttrDef)
                });
        }

        public IQuery2 BuildGroupQuery(IQuery2 query)
        {
            var assetTypeQuery = query.GetGroupQuery(Helper.SchemeRelation(query.AssetType));
            assetTypeQuery.Selection.Add(_importantFieldsAttrDef);
            assetTypeQuery.Selection.Add(_isRequiredAtCloseAttrDef);

            return assetTypeQuery;
        }

        public IDictionary<string, string> IsResolvedByOidToken(Scheme scheme, string assetTypeKey, bool queryChildItems)
        {
            var query = BuildQuery(assetTypeKey, scheme.RelatedOidTokens);
            // Only important fields whose asset type passes Is against the queried type are
            // selected; the rest of the scheme's list is ignored for these assets.
            var importantFieldAttrDefs = scheme.ImportantFields.Select(attrDefToken => _meta.GetAttributeDefinition(attrDefToken)).Where(def => def.AssetType.Is(query.AssetType)).ToList();
            importantFieldAttrDefs.ForEach(attrDef => query.Selection.Add(attrDef));

            if (queryChildItems)
            {
                var subquery = query.SubSelect(query.AssetType.GetAttributeDefinition("Children"));
                var attrDefs = scheme.ImportantFields.Select(attrDefToken => _meta.GetAttributeDefinition(attrDefToken)).Where(def => def.AssetType.Is(subquery.AssetType));
                subquery.Selection = new AttributeSelection(attrDefs);
                // Closed child items are left out, so they cannot make a parent unresolved.
                subquery.Filter.Exclude(subquery.AssetType.GetAttributeDefinition("AssetState"), AssetState.Closed);
            }

            var assets = _dataRetriever.Retrieve(query).Assets;
            // All over no matching attributes is true, so an asset whose type has no important
            // fields counts as RESOLVED.
            var result = assets.ToDictionary(
                key => key.Oid.Token,
                value =>
                value.Attributes.Where(attribute => importantFieldAttrDefs.Contains(attribute.Definition)).All(Helper.HasValue)
                ? "RESOLVED"
                : "UNRESOLVED");
            if (queryChildItems)
            {
                foreach (var parentAsset in assets)
                {
                    parentAsset.GetRelatedAssets(query.AssetType.GetAttributeDefinition("Children")).ToList().ForEach(childAsset =>
                    {
                        // Child tokens share the result dictionary with the parents, so if a child
                        // is also one of the queried assets, this child check overwrites its
                        // entry.
                        result[childAsset.Oid.Token] = childAsset.Attributes.All(Helper.HasValue) ? "RESOLVED" : "UNRESOLVED";
                        // A parent is downgraded only from RESOLVED, so UNRESOLVED stays and one
                        // unresolved child is enough. For example, a resolved parent with one
                        // resolved and one unresolved child ends as UNRESOLVEDCHILDITEMS.
                        result[parentAsset.Oid.Token] = result[parentAsset.Oid.Token] == "RESOLVED" && result[childAsset.Oid.Token] != "RESOLVED" ? "UNRESOLVEDCHILDITEMS" : result[parentAsset.Oid.Token];
                    });
                }
            }
            return result;
        }

        public IDictionary<string, Scheme> GroupAssetsByScheme(IEnumerable<string> oidTokens, string assetTypeKey)
        {
            var query = BuildQuery(assetTypeKey, oidTokens);
            BuildGroupQuery(query);
            // AssetsByScheme reads each retrieved asset's children and scheme attributes, so the
            // assets retrieved here are treated as schemes.
            var assets = _dataRetriever.Retrieve(query).Assets;

            return AssetsByScheme(assets);
        }

        private Query2 BuildQuery(string assetTypeKey, IEnumerable<string> oidTokens)
        {
            var assetType = _meta.GetAssetType(assetTypeKey);
            var query = new Query2(assetType);
            // Restricts the query to the given assets by matching ID against the tokens converted
            // to Oids.
            query.Filter.Include(assetType.GetAttributeDefinition("ID"), oidTokens.Select(oidToken => Oid.FromToken(oidToken, _meta)).ToArray());
            return query;
        }
    }
}
