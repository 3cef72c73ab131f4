/*
 * Writes a YAML query node back to text with a default YamlDotNet serializer, runs it through
 * Retrieve, and returns the momentless oid tokens of the results. Each result must be an Asset for
 * its oid to be read. ToList materialises the tokens before the writer is disposed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviRa.AssetRepository.Bulk;
using YamlDotNet.RepresentationModel;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace ElviRa.AssetRepository.Helpers
{
    public static class SubSelectQueryHelper
    {
        public static IEnumerable<string> SelectOids(IProcessYamlQuery processYamlQuery, YamlNode queryNode)
        {
            var serializerBuilder = new SerializerBuilder();
            var serializer = serializerBuilder
                .Build();
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, queryNode);
                var querySerialized = writer.ToString();
                var result = processYamlQuery.Retrieve(querySerialized);
                return result.Select(obj => obj as Asset).Select(asset => asset.Oid.Momentless.Token).ToList();
            }
        }
    }
}
