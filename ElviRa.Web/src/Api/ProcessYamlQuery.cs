/*
 * Runs a bulk YAML query text and returns its results as objects, as raw JSON, or as JSON with
 * paging metadata. Each public call builds a new Runner with the meta model, the services, the
 * QueryKeyValidationEnabled toggle and the "v1.bulk" trace prefix. ResultsAsJsonString renders
 * results through a Json writer into a string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElviRa.AssetRepository.Bulk;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;
using ElviRa.StructuredQuery;
using ElviRa.Web.Config;

namespace ElviRa.Web.Api
{
    public class ProcessYamlQuery : IProcessYamlQuery
    {

        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly string _transactionTracePrefix;
        private readonly FeatureToggles _features;
        
        public ProcessYamlQuery(IMetaModel metaModel, IServices services, FeatureToggles features)
        {
            _metaModel = metaModel;
            _services = services;
            _features = features;
            _transactionTracePrefix = "v1.bulk";
        }

        /// <summary>
        /// assetResults holds the JSON text for all results. resultMetaData holds one entry per
        /// query result, with that query's paging size and start and its TotalAvailable count.
        /// combinedResults is enumerated once for the JSON and once for the metadata.
        /// </summary>
        public AssetRepository.Bulk.YamlCommands.MetaResultJson RetrieveWithMeta(string query)
        {
            var combinedResults = QueryToResults(query);
            var assetResults = ResultsAsJsonString(combinedResults);

            var resultMetadata = combinedResults.Select(f => new ResultMetaData {page = new global::ElviRa.AssetRepository.Helpers.Paging {size = f.Query.Paging.Size, start = f.Query.Paging.Start}, total = f.TotalAvailable});
            return new AssetRepository.Bulk.YamlCommands.MetaResultJson { resultItem = assetResults, resultMetaData = resultMetadata.ToList() };
        }

        public string RetrieveRaw(string query)
        {
            var combinedResults = QueryToResults(query);
            return ResultsAsJsonString(combinedResults);
        }
         
        /// <summary>
        /// Being an iterator, it runs the query only when the caller starts enumerating. It
        /// flattens the assets of every query result, in result order.
        /// </summary>
        public IEnumerable<object> Retrieve(string query)
        {
            var queryResults = QueryToResults(query);
            foreach (var result in queryResults)
            {
                foreach (var asset in result.Assets)
                {
                    yield return asset;
                }
            }
        }

        private IEnumerable<QueryResult> QueryToResults(string query)
        {
            var queryRunner = new Runner(_metaModel, _services, _features.QueryKeyValidationEnabled) { TransactionTracePrefix = _transactionTracePrefix };
            return queryRunner.QueryToResults(query);
        }

        /// <summary>
        /// The builder is read only after both the Json writer and the StringWriter have been
        /// disposed.
        /// </summary>
        private string ResultsAsJsonString(IEnumerable<QueryResult> results)
        {
            var assetResults = new StringBuilder();
            using (var sw = new System.IO.StringWriter(assetResults))
            { 
                using (var jsonWriter = new Json(sw))
                {
                    jsonWriter.FromResults(results);
                } 
            }
            return assetResults.ToString();
        }
    }
}
