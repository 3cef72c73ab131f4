/*
 * Exposes asset operations over the meta model and services: creating assets from attribute
 * objects, running raw YAML queries, resolving effective roles, building fluent queries and
 * running bulk YAML commands. A fluent query's retrieval delegate maps each stored result into an
 * AssetBase. Bulk input becomes a YAML stream, and each document is projected into a
 * ProjectedCommand through the service locator and the shared alias dictionary. The projections
 * are then either rendered as a JSON preview or executed in order, with their results gathered
 * into one summary. Exceptions raised while parsing, projecting or executing bulk input are
 * returned as a failed CommandResult instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ElviRa.AssetRepository.Bulk;
using ElviRa.AssetRepository.Bulk.YamlCommands;
using ElviRa.AssetRepository.Events;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Infrastructure.Messaging;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository
{
    public class AssetRepository : IAssetRepository, IQuerySecurityRole
    {
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IProcessYamlQuery _processYamlQuery;
        private readonly IPublishInternalMessages _messenger;
        /// <summary>
        /// Created once per repository and restarted by BeginList at the start of every executed
        /// bulk run, so it tracks only the run in progress.
        /// </summary>
        private readonly ListProcessingProgressEstimator _listProcessingProgressEstimator;
        private readonly IResolver _serviceLocator;
        /// <summary>
        /// The same dictionary instance is given to every projection, across all documents of a
        /// call and across calls on this repository.
        /// </summary>
        private readonly AliasDict _aliasDict;

        public AssetRepository(IMetaModel metaModel,IServices services,IProcessYamlQuery processYamlQuery, IPublishInternalMessages messenger, IResolver serviceLocator)
        {
            _serviceLocator = serviceLocator;
            _metaModel = metaModel;
            _services = services;
            _processYamlQuery = processYamlQuery;
            _messenger = messenger;
            _listProcessingProgressEstimator = new ListProcessingProgressEstimator();
            _aliasDict = new AliasDict();
        }

        public IAssetBase Create(IAssetBase asset, string changeComment)
        {
            return Create(asset.AssetTypeName, changeComment, asset.Attributes);
        }

        public IAssetBase Create(string assetTypeName, string changeComment, object attributes)
        {
            // The returned AssetBase carries the caller's attributes as passed in, plus the
            // momentless token of the new oid. Nothing is read back from the store.
            var newOid = CreateAssetsFromAttributes.Create(assetTypeName, attributes, _metaModel, _services, changeComment);
            
            var assetBase = new AssetBase(assetTypeName, attributes) { OidToken = newOid.Momentless.Token };

            return assetBase;
        }

        public string QueryDirect(string query)
        {
            return _processYamlQuery.RetrieveRaw(query);
        }

        public IRole GetEffectiveRole(string memberOidToken, string scopeOidToken)
        {
            // Resolves the concrete Services type through the static Locator. Both tokens are
            // parsed against the meta model before the role lookup.
            var services = Locator.Resolve<Services>();
            var memberOid = Oid.FromToken(memberOidToken, _metaModel);
            var scopeOid = Oid.FromToken(scopeOidToken, _metaModel);
            return services.GetEffectiveRole(memberOid, scopeOid);
        }

        public IAssetBase New(string assetTypeName, object attributes = null)
        {
            return new AssetBase(assetTypeName, attributes);
        }

        public IFluentQueryBuilder Query(object assetSource)
        {
            // The builder holds this delegate and runs it only when Retrieve is called. Each
            // result becomes an AssetBase built from its asset type token and momentless oid
            // token, with attribute values copied under their definition names.
            var executeQuery = new Func<IQuery2, IList<IAssetBase>>(query =>
            {
                var resultList = _services.Retrieve(query);

                var returnedList = resultList.Assets.Select(result =>
                {
                    var assetBase = new AssetBase(result.AssetType.Token, result.Oid.Momentless.Token);

                    foreach (var attr in result.Attributes)
                    {
                        assetBase[attr.Definition.Name] = attr.Value;
                    }

                    return assetBase;
                }).ToList<IAssetBase>();

                return returnedList;

            });

            return new FluentQueryBuilder<IQuery2>(_metaModel, executeQuery).From(assetSource);
        }

        /// <summary>
        /// An empty jobId sends plain completion messages. A non-empty one tags every progress
        /// message with that job id.
        /// </summary>
        public object ProcessBulkCommand(object bulkCommands, string jobId = "")
        {
            try
            {
                var stream = YamlHelper.GetYamlStream(bulkCommands);    
                var projected = ProjectCommands(stream);
                // The creation date is taken once, when processing starts, and is stamped on the
                // whole summary.
                return ProcessProjectedCommands(projected, DateTime.UtcNow, jobId);
            }
            catch(Exception ex)
            {
                return CommandResult.Failed(ex);
            }
        }

        public object ProcessBulkCommandForPreview(object bulkCommands)
        {
            try
            {
                var stream = YamlHelper.GetYamlStream(bulkCommands);
                var projected = ProjectCommands(stream);
                // Commands are only projected and never executed here, so the preview changes no
                // assets.
                return GetProjectionsPreview(projected);
            }
            catch (Exception ex)
            {
                return CommandResult.Failed(ex);
            }
        }

        private IList<ProjectedCommand> ProjectCommands(YamlStream stream)
        {
            var projectedCommands = new List<ProjectedCommand>();
            stream.Documents.ForEach(item =>
            {
                // Each YAML document must have a mapping at its root. A sequence or scalar root
                // causes an InvalidCastException, which the public callers turn into a failed
                // CommandResult.
                var mappingNode = (YamlMappingNode)item.RootNode;

                // One ProjectedCommand is resolved for each document and receives the shared alias
                // dictionary.
                var projectedCommand = _serviceLocator.Resolve<ProjectedCommand>();
                projectedCommand.Project(mappingNode, _aliasDict);

                projectedCommands.Add(projectedCommand);

            });
            return projectedCommands;
        }

        private static object GetProjectionsPreview(IEnumerable<ProjectedCommand> projectedCommands)
        {
            var yamlPreview = YamlHelper.ConvertListOfYamlMappingNodesToYamlString(projectedCommands);
            return YamlHelper.ConvertYamlStringToJsonString(yamlPreview);
        }

        private ProcessBulkCommandResultSummary ProcessProjectedCommands(IEnumerable<ProjectedCommand> projectedCommands, DateTime createdDate, string jobId)
        {
            // The estimator needs the total work before the first command runs. For example, two
            // documents with 3 and 5 operations give BeginList(8).
            var totalOperations = 0;
            projectedCommands.ForEach(item =>
            {
                totalOperations += item.TotalOperations;
            });
            // Starts as true. Any document that has a config command overrides it, so the last
            // such document decides for the whole summary, including tokens collected from earlier
            // documents. For example, if document 0 sets IncludeOidTokens to false and document 1
            // has no config, the summary omits tokens.
            bool includeOidTokens = true;
            var createdOidTokens = new List<string>();
            var updatedOidTokens = new List<string>();
            var operatedOnOidTokens = new List<string>();
            var queryResultItems = new List<MetaResultForProjection>();
            var failedCommands = new List<JObject>();
            _listProcessingProgressEstimator.BeginList(totalOperations);
            Action<ListProcessingItemProgress> publishMessage;
            if (string.IsNullOrEmpty(jobId))
            {
                publishMessage = (itemDetails) => _messenger.Publish(new AssetRepositoryCommandCompleted { ItemProgress = itemDetails });
            }
            else
            {
                publishMessage = (itemDetails) =>  _messenger.Publish(new AssetRepositoryJobCommandCompleted { JobId = jobId, ItemProgress = itemDetails });
            }


            // Zero-based position of the source document, passed to each command so that failure
            // output can report which document failed.
            var sourceCommandIndex = 0;
            projectedCommands.ForEach(projectedCommand =>
            {
                // Must run before the result getters below, which read what this processing
                // produced.
                projectedCommand.ProcessCommands(_listProcessingProgressEstimator, sourceCommandIndex, publishMessage);
                createdOidTokens.AddRange(projectedCommand.GetCreateCommandResults());
                updatedOidTokens.AddRange(projectedCommand.GetUpdateCommandResults());
                operatedOnOidTokens.AddRange(projectedCommand.GetOperationCommandResults());
                queryResultItems.AddRange(projectedCommand.GetResultsFromQueryCommands());
                failedCommands.AddRange(projectedCommand.GetFailedCommands());
                if (projectedCommand.ConfigCommand != null)
                {
                    includeOidTokens = projectedCommand.ConfigCommand.IncludeOidTokens;
                }

                sourceCommandIndex++;
            });

            // Created, updated and operated-on tokens are each reduced to a count, or a count plus
            // tokens, depending on the final includeOidTokens.
            var resultSummary = new ProcessBulkCommandResultSummary(createdDate,
                YamlCommandResultHelper.CreateResultItem(createdOidTokens, includeOidTokens),
                YamlCommandResultHelper.CreateResultItem(updatedOidTokens, includeOidTokens),
                YamlCommandResultHelper.CreateResultItem(operatedOnOidTokens, includeOidTokens),
                new ProcessBulkCommandQueryResult(queryResultItems),
                YamlCommandResultHelper.CreateCommandFailuresResult(failedCommands));

            resultSummary.TraceProcessBulkCommandResultSummary("v1.bulk.result");
            return resultSummary;
        }
    }
}
