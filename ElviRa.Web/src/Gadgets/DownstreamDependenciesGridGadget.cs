/*
 * Two grid gadgets filter a downstream-dependency list for the primary workitems or epics
 * currently in the asset-list context. They drop rows that already depend on every selected item
 * that is not read-only. Each PostFilter first narrows the context oids to the gadget's asset
 * type, then re-queries them to keep only those whose IsReadOnly is false. It then uses the
 * mapping builder to retrieve the assets whose Dependencies cover all of those items, and excludes
 * them from the grid by oid token. The two DTO classes at the end are mapping targets tagged with
 * the asset type to retrieve, and only their OidToken is read.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Gadgets
{
    class DownstreamDependenciesGridGadget : GridGadget
    {
        private readonly ElviRa.Web.Config.IContextManager _contextManager;
        private readonly Retrieval.IMappingBuilder _mappingBuilder;
        private readonly IRetrieveData _retriever;
        private readonly IAssetType _primaryWorkitemAssetType;

        public DownstreamDependenciesGridGadget(ElviRa.Web.Config.IContextManager contextManager, Retrieval.IMappingBuilder mappingBuilder,
            Meta.IMetaModel meta, IRetrieveData retriever)
        {
            _contextManager = contextManager;
            _mappingBuilder = mappingBuilder;
            _retriever = retriever;
            _primaryWorkitemAssetType = meta.GetAssetType(
                "PrimaryWorkitem"
                );
        }

        /// <summary>
        /// Example: with three writable selected workitems, an item that depends on two of them has
        /// a matching dependency count of 2, not 3, so it stays in the grid. An item that depends
        /// on all three matches both filter clauses and is removed.
        /// </summary>
        protected override IEnumerable<Asset> PostFilter(IEnumerable<Asset> assetList)
        {
            var selectedAssets = _contextManager.AssetListContext.Where(oid => oid.AssetType.Is(_primaryWorkitemAssetType)).ToList();
            var query = new Query2(_primaryWorkitemAssetType);
            // Oids of other asset types were already dropped above. This filter also discards
            // selected items marked read-only, so only writable ones decide which rows are hidden,
            // and their count becomes $count below.
            query.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False'", _primaryWorkitemAssetType);
            query.FilterContext.Add("$TargetAssets", selectedAssets);
            var readWriteAssetsResult = _retriever.Retrieve(query);
            var readWriteAssets = readWriteAssetsResult.Assets;
            var sharedDependants = _mappingBuilder.For<DependencyDTO>()
                .Filter2Token("PrimaryWorkitem.Dependencies=$assets;PrimaryWorkitem.Dependencies[ID=$assets].@Count=$count")
                .WithFilterContext("$assets", readWriteAssets.AsOidCollection())
                .WithFilterContext("$count", readWriteAssets.Count)
                .Retrieve()
                .Select(d => d.OidToken)
                .ToList();
            // Rows are compared by oid token string, because the DTO gives the token rather than
            // an Oid.
            return assetList.Where(asset => !sharedDependants.Contains(asset.Oid.Token));
        }
    }

    class DownstreamEpicDependenciesGridGadget : GridGadget
    {
        private readonly ElviRa.Web.Config.IContextManager _contextManager;
        private readonly Retrieval.IMappingBuilder _mappingBuilder;
        private readonly IRetrieveData _retriever;
        private readonly IAssetType _epicAssetType;

        public DownstreamEpicDependenciesGridGadget(ElviRa.Web.Config.IContextManager contextManager, Retrieval.IMappingBuilder mappingBuilder,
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
        /// Same steps as the workitem version, applied to Epic assets through the EpicDependencyDTO
        /// mapping.
        /// </summary>
        protected override IEnumerable<Asset> PostFilter(IEnumerable<Asset> assetList)
        {
            var selectedAssets = _contextManager.AssetListContext.Where(oid => oid.AssetType.Is(_epicAssetType)).ToList();
            var query = new Query2(_epicAssetType);
            query.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False'", _epicAssetType);
            query.FilterContext.Add("$TargetAssets", selectedAssets);
            var readWriteAssetsResult = _retriever.Retrieve(query);
            var readWriteAssets = readWriteAssetsResult.Assets;
            var sharedDependants = _mappingBuilder.For<EpicDependencyDTO>()
                .Filter2Token("Epic.Dependencies=$assets;Epic.Dependencies[ID=$assets].@Count=$count")
                .WithFilterContext("$assets", readWriteAssets.AsOidCollection())
                .WithFilterContext("$count", readWriteAssets.Count)
                .Retrieve()
                .Select(d => d.OidToken)
                .ToList();
            return assetList.Where(asset => !sharedDependants.Contains(asset.Oid.Token));
        }
    }

    [Retrieval.AssetType("PrimaryWorkitem")]
    class DependencyDTO : Persistence.DTO
    {
        public DependencyDTO()
        {
        }
    }

    [Retrieval.AssetType("Epic")]
    class EpicDependencyDTO : Persistence.DTO
    {
        public EpicDependencyDTO()
        {
        }
    }
}
