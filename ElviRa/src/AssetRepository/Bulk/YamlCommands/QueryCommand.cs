/*
 * Runs one aliased query through the YAML query processor and reports it through the callback
 * supplied by the caller. The parsed result items, with their metadata, go to the query results in
 * ResultTracking, and any error becomes a failed result.
 */
using System;
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;
using ElviRa.AssetRepository.Helpers;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class QueryCommand : IYamlCommand
    {
        private readonly IProcessYamlQuery _processYamlQuery;
        private AliasDict _aliasDict;

        public QueryCommand(IProcessYamlQuery processYamlQuery)
        {
            _processYamlQuery = processYamlQuery;
        }

        public void Handle(Action<Func<YamlMappingNode, CommandResult>, YamlMappingNode, IList, bool> HandleNode, YamlMappingNode node, AliasDict aliasDict, ResultTracking resultTracking)
        {
            // Kept in a field because HandleQuery is passed as a delegate and reads the alias
            // dictionary when the callback invokes it.
            _aliasDict = aliasDict;
            // The alias wrapper is removed before querying. Passing false makes failures report
            // the whole aliased entry.
            HandleNode(HandleQuery, node.GetAliasedNodeContent(), (IList)resultTracking.QueryResultItems, false);
        }

        private CommandResult HandleQuery(YamlMappingNode node)
        {
            try
            {
                MetaResultJson queryResult = QueryDirect(node.GetQueryBody(_aliasDict));
                // The retrieved result text must be a JSON array, or JArray.Parse throws and the
                // query is reported as failed.
                JArray _items = JArray.Parse(queryResult.resultItem);
                return CommandResult.Succeeded(_items.ToArray(), queryResult.resultMetaData);
            }
            catch (Exception e)
            {
                // Any exception from building, running or parsing the query is returned as a
                // failed result instead of being rethrown.
                return CommandResult.Failed(e);
            }
        }

        private MetaResultJson QueryDirect(string query)
        {
            return _processYamlQuery.RetrieveWithMeta(query);
        }
    }
}
