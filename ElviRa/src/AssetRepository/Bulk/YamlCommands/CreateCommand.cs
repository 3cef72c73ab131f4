/*
 * Feeds bulk create entries to the shared node handler. A node that already describes a single
 * create goes straight to HandleAssetCreate. Any other node is first projected into separate
 * creates and handled in deferred form. Both routes record the created OID tokens in
 * resultTracking.CreatedOidTokens.
 */
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class CreateCommand: IYamlCommand
    {
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IProcessYamlQuery _processYamlQuery;
        private readonly IAssetRepository _assetRepository;
    
        /// <summary>
        /// Set on each Handle call because the callbacks receive only the node, so Handle must
        /// store it before HandleNode invokes them.
        /// </summary>
        private AliasDict _aliasDict;

        public CreateCommand(IMetaModel metaModel, IServices services, IProcessYamlQuery processYamlQuery, IAssetRepository assetRepository)
        {
            _assetRepository = assetRepository;
            _processYamlQuery = processYamlQuery;
            _services = services;
            _metaModel = metaModel;
        }

        #region IYamlCommand Members
        public void Handle(System.Action<System.Func<YamlMappingNode, ElviRa.AssetRepository.Helpers.CommandResult>, YamlMappingNode, System.Collections.IList, bool> HandleNode, YamlMappingNode node, AliasDict aliasDict, ResultTracking resultTracking)
        {
            _aliasDict = aliasDict;
            if (node.IsCreateProjection())
            {
                HandleNode(HandleAssetCreate, node, (System.Collections.IList)resultTracking.CreatedOidTokens, false);
            }
            else
            {
                node.HandleDeferredCommand(ProjectAssetCreates, HandleAssetCreate, HandleNode, (System.Collections.IList)resultTracking.CreatedOidTokens, false);
            }
        }
        #endregion

        #region Methods
        CommandResult HandleAssetCreate(YamlMappingNode node)
        {
            // Each create is wrapped as its own single-document stream, with the stored aliases
            // passed alongside it.
            var singleAssetCreateYamlStream = node.CreateSingleDocumentStream();
            //It's Important to caputre the alias here because split queries are being created from a single create request here which have Yaml Aliasing synatx in them
            return ProcessAssetCreateCommands.Process(_assetRepository, singleAssetCreateYamlStream, _aliasDict, _processYamlQuery);
        }

        YamlMappingNode ProjectAssetCreates(YamlMappingNode node)
        {
            return ProjectAssetCreateCommands.Project(node, _metaModel, _services);
        }
        #endregion
    }
}
