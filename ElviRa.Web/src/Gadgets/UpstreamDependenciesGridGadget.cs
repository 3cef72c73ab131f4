/*
 * Two grid gadgets narrow their grid after its own retrieval by removing items that are upstream
 * of every editable selected item, one for primary workitems and one for epics. Each PostFilter
 * reads the selected oids from the context manager and keeps those of its own asset type. It then
 * queries which of them are not read-only, and asks the mapping builder for items whose Dependants
 * match as many of those editable items as there are. Grid rows whose oid token is in that result
 * are dropped. The asset type is looked up once in each constructor, which must run before
 * PostFilter.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Upstream counterpart: hides items that appear among the dependants of every editable
    /// selected primary workitem.
    /// </summary>
    public class UpstreamDependenciesGridGadget : GridGadget
    {
        private readonly ElviRa.Web.Config.IContextManager _contextManager;
        private readonly Retrieval.IMappingBuilder _mappingBuilder;
        private readonly IRetrieveData _retriever;
        /// <summary>
        /// Used both to pick the selected oids and as the type of the editability query.
        /// </summary>
        private readonly IAssetType _primaryWorkitemAssetType;

        public UpstreamDependenciesGridGadget(ElviRa.Web.Config.IContextManager contextManager, Retrieval.IMappingBuilder mappingBuilder,
            Meta.IMetaModel meta, IRetrieveData retriever)
        {
            _contextManager = contextManager;
            _mappingBuilder = mappingBuilder;
            _retriever = retriever;
            _primaryWorkitemAssetType = meta.GetAssetType(
                "PrimaryWorkitem"
                );
        }

        protected override IEnumerable<Asset> PostFilter(IEnumerable<Asset> assetList)
        {
            // Selected oids of other asset types are ignored here.
            var selectedAssets = _contextManager.AssetListContext.Where(oid => oid.AssetType.Is(_primaryWorkitemAssetType)).ToList();
            var query = new Query2(_primaryWorkitemAssetType);
            // $TargetAssets is bound on the next line, and read-only selections are excluded so
            // they never count towards the required match count.
            query.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False'", _primaryWorkitemAssetType);
            query.FilterContext.Add("$TargetAssets", selectedAssets);
            var readWriteAssetsResult = _retriever.Retrieve(query);
            var readWriteAssets = readWriteAssetsResult.Assets;
            // Matches only when the item's count of matching dependents equals the number of
            // editable selections, so it is common to all of them.
            var sharedDependants = _mappingBuilder.For<DependencyDTO>()
                .Filter2Token("PrimaryWorkitem.Dependants=$assets;PrimaryWorkitem.Dependants[ID=$assets].@Count=$count")
                .WithFilterContext("$assets", readWriteAssets.AsOidCollection())
                .WithFilterContext("$count", readWriteAssets.Count)
                .Retrieve()
                .Select(d => d.OidToken)
                .ToList();
            // Where is lazy, but the shared list was already built with ToList, so the dependency
            // query runs once per call and the remaining rows keep their order.
            return assetList.Where(asset => !sharedDependants.Contains(asset.Oid.Token));
        }
    }

    /// <summary>
    /// Epic version of the upstream filter. It follows the same rules over Epic.Dependants.
    /// </summary>
    public class UpstreamEpicDependenciesGridGadget : GridGadget
    {
        private readonly ElviRa.Web.Config.IContextManager _contextManager;
        private readonly Retrieval.IMappingBuilder _mappingBuilder;
        private readonly IRetrieveData _retriever;
        private readonly IAssetType _epicAssetType;

        public UpstreamEpicDependenciesGridGadget(ElviRa.Web.Config.IContextManager contextManager, Retrieval.IMappingBuilder mappingBuilder,
            Meta.IMetaModel meta, IRetrieveData retriever)
        {
            _contextManager = contextManager;
            _mappingBuilder = mappingBuilder;
            _retriever = retriever;
            _epicAssetType = meta.GetAssetType(
                "Epic"
                );
        }

        /// <summary>
        /// With 2 editable epics A and B, an item whose Dependants include both A and B is hidden,
        /// while one that only A depends on stays visible.
        /// </summary>
        protected override IEnumerable<Asset> PostFilter(IEnumerable<Asset> assetList)
        {
            var selectedAssets = _contextManager.AssetListContext.Where(oid => oid.AssetType.Is(_epicAssetType)).ToList();
            var query = new Query2(_epicAssetType);
            query.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False'", _epicAssetType);
            query.FilterContext.Add("$TargetAssets", selectedAssets);
            var readWriteAssetsResult = _retriever.Retrieve(query);
            var readWriteAssets = readWriteAssetsResult.Assets;
            // EpicDependencyDTO is mapped to the Epic type, so the token paths start from Epic and
            // not PrimaryWorkitem.
            var sharedDependants = _mappingBuilder.For<EpicDependencyDTO>()
                .Filter2Token("Epic.Dependants=$assets;Epic.Dependants[ID=$assets].@Count=$count")
                .WithFilterContext("$assets", readWriteAssets.AsOidCollection())
                .WithFilterContext("$count", readWriteAssets.Count)
                .Retrieve()
                .Select(d => d.OidToken)
                .ToList();
            // Tokens are compared as strings, so grid oids must be in the same token form as the
            // query result.
            return assetList.Where(asset => !sharedDependants.Contains(asset.Oid.Token));
        }
    }
}
