/*
 * Creates AssetNetwork builders over the D3Node mapping for an asset. The CreateNode overloads
 * take the asset type from the oid token, get the D3Node mapping for that type, and chain
 * MapHrefs, MapBasics and MapNodeIdAndType. CreateIdea builds its token from an id and maps it
 * with MapIdea and MapType instead. The callback overloads apply the standard mapping first and
 * then hand the network to the caller's instructions.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Visualization.Relationships;

namespace ElviRa.Web.DomainServices.Visualization
{
    public class D3Service
    {
        private readonly IMappingBuilder _mapping;
        private readonly IUrlResolver _resolver;
        private readonly ISkin _skin;
        private readonly IAssetIconService _iconService;

        public D3Service(IMappingBuilder mapping, IUrlResolver resolver, ISkin skin, IAssetIconService iconService)
        {
            _mapping = mapping;
            _resolver = resolver;
            _skin = skin;
            _iconService = iconService;
        }

        /// <summary>
        /// Passes null as the node type, unlike the typed overloads.
        /// </summary>
        public AssetNetwork CreateNode(string oid)
        {
            var assetType = Helper.ToOid(oid).AssetType.Token;
            var mapping = _mapping.For<D3Node>(assetType);
            return new AssetNetwork(mapping, oid, _iconService)
                .MapHrefs(_resolver, _skin, _iconService)
                .MapBasics()
                .MapNodeIdAndType(null);
        }

        /// <summary>
        /// The RelationType's ToString name becomes the node type string.
        /// </summary>
        public AssetNetwork CreateNode(string oid, RelationType nodeType)
        {
            return CreateNode(oid, nodeType.ToString());
        }

        public AssetNetwork CreateNode(string oid, string nodeType)
        {
            var assetType = Helper.ToOid(oid).AssetType.Token;
            var mapping = _mapping.For<D3Node>(assetType);
            return new AssetNetwork(mapping, oid, _iconService)
                .MapHrefs(_resolver, _skin, _iconService)
                .MapBasics()
                .MapNodeIdAndType(nodeType);
        }

        /// <summary>
        /// The callback receives the network and the original oid after the standard mappings have
        /// been applied, so it can add to them.
        /// </summary>
        public AssetNetwork CreateNode(string oid, RelationType relationType, Action<AssetNetwork, string> nodeInstructions)
        {
            var network = CreateNode(oid, relationType);
            nodeInstructions(network, oid);
            return network;
        }

        /// <summary>
        /// The token is "Idea:" followed by the id, so id 42 gives "Idea:42". Hrefs are mapped last
        /// here, after MapIdea and MapType.
        /// </summary>
        public AssetNetwork CreateIdea(long id, RelationType relationType, Action<AssetNetwork,string>nodeInstructions)
        {
            var mapping = _mapping.For<D3Node>("Idea");
            var del = "Idea:" + id;
            var network = new AssetNetwork(mapping, del, _iconService)
                .MapIdea(del)
                .MapType(relationType)
                .MapHrefs(_resolver, _skin, _iconService);
            nodeInstructions(network, del);
            return network;
        }

        /// <summary>
        /// Same chain as CreateNode(oid) except that MapBasics is skipped.
        /// </summary>
        public AssetNetwork CreateItemsInScope(string oid)
        {
            var assetType = Helper.ToOid(oid).AssetType.Token;
            var mapping = _mapping.For<D3Node>(assetType);
            return new AssetNetwork(mapping, oid, _iconService)
                .MapHrefs(_resolver, _skin, _iconService)
                .MapNodeIdAndType(null);
        }
    }
}
