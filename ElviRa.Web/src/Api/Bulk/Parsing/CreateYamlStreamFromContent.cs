/*
 * Converts a request body into a YAML stream with one document per asset command, choosing the
 * parser by the exact media type string. JSON is read into a token tree and translated to YAML
 * nodes, and a top-level array is split so each element becomes its own document. YAML is loaded
 * directly, each document standing for one command. The optional callback sees each document's
 * root mapping before the stream is returned, and any other media type throws
 * InvalidDataException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using YamlDotNet.RepresentationModel;

namespace ElviRa.Web.Api.Bulk.Parsing {
    public static class CreateYamlStreamFromContent {
        public static YamlStream CreateStream(string content, MediaTypeHeaderValue contentType, Action<YamlMappingNode> configureAssetNode = null) {
            // The comparison is exact and case-sensitive, so a media type written as
            // Application/JSON falls through to the exception.
            if (contentType.MediaType == "application/json") {
                // Scalar roots make the translation throw InvalidOperationException.
                // Read as JToken.Parse does, but with date-like strings kept as the text sent.
                var reader = new JsonTextReader(new StringReader(content)) { DateParseHandling = DateParseHandling.None };
                var jsonToken = JToken.ReadFrom(reader);
                while (reader.Read()) { } // text after the root throws, as in JToken.Parse
                var yamlNode = TranslateJsonToYaml.TranslateJTokenToYamlNode(jsonToken);
                var stream = new YamlStream();
                if (yamlNode is YamlSequenceNode) {
                    var s = yamlNode as YamlSequenceNode;
                    foreach (var a in s) {
                        var n = a as YamlMappingNode;
                        configureAssetNode?.Invoke(n);
                        stream.Add(new YamlDocument(n));
                    }
                }
                else if (yamlNode is YamlMappingNode) {
                    var n = yamlNode as YamlMappingNode;
                    configureAssetNode?.Invoke(n);
                    stream.Add(new YamlDocument(n));
                }
                return stream;
            }
            else if (contentType.MediaType == "text/yaml") {
                using (var input = new StringReader(content)) {
                    var stream = new YamlStream();
                    stream.Load(input);
                    // Select is lazy and is enumerated only inside the callback branch, so with no
                    // callback this projection never runs.
                    var assetNodes = stream.Documents.Select((d) => d.RootNode as YamlMappingNode);
                    if(configureAssetNode != null) {
                        foreach(var a in assetNodes) {
                            configureAssetNode(a);
                        }
                    }
                    return stream;
                }
            }

            throw new InvalidDataException($"Unable to process request with unsupported Content-Type: {contentType}");
        }
    }
}
