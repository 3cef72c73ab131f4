/*
 * Recursively rebuilds a Json.NET token tree as YamlDotNet nodes. Objects become mapping nodes,
 * arrays become sequence nodes, and every other token becomes a scalar holding the token's
 * ToString text. Only the root is restricted: TranslateJTokenToYamlNode rejects any root that is
 * neither an object nor an array with an InvalidOperationException naming the token type, and the
 * bulk controller passes that message to the client.
 */
using Newtonsoft.Json.Linq;
using System;
using YamlDotNet.RepresentationModel;

namespace ElviRa.Web.Api.Bulk.Parsing {
    public static class TranslateJsonToYaml {
        public static YamlNode TranslateJTokenToYamlNode(JToken token) {
            if (TokenIsArray(token))
                return TranslateJArrayToYamlSequence(token as JArray);

            if (TokenIsObject(token))
                return TranslateJObjectToYamlMappingNode(token as JObject);

            // For a root of 42 the token type is Integer, so the message ends with: the root of
            // this request is: integer.
            var tokenType = token.Type.ToString().ToLowerInvariant();
            var message = $"The request body must be a JSON object (a single command) or a JSON array (a list of commands); the root of this request is: {tokenType}.";
            throw new InvalidOperationException(message);
        }

        public static YamlMappingNode TranslateJObjectToYamlMappingNode(JObject obj) {
            var mappingNode = new YamlMappingNode();
            foreach (var property in obj) {
                var attributeName = property.Key;
                var jData = property.Value;
                if (TokenIsArray(jData))
                    mappingNode.Add(attributeName, TranslateJArrayToYamlSequence(jData as JArray));
                else if (TokenIsObject(jData))
                    mappingNode.Add(attributeName, TranslateJObjectToYamlMappingNode(jData as JObject));
                else
                    mappingNode.Add(attributeName, new YamlScalarNode(jData.ToString()));
            }
            return mappingNode;
        }

        public static YamlSequenceNode TranslateJArrayToYamlSequence(JArray array) {
            var sequenceNode = new YamlSequenceNode();
            foreach (var item in array) {
                if (TokenIsArray(item))
                    sequenceNode.Add(TranslateJArrayToYamlSequence(item as JArray));
                else if (TokenIsObject(item))
                    sequenceNode.Add(TranslateJObjectToYamlMappingNode(item as JObject));
                else
                    sequenceNode.Add(item.ToString());
            }
            return sequenceNode;
        }

        public static bool TokenIsArray(JToken token) {
            return token.Type == JTokenType.Array;
        }
        public static bool TokenIsObject(JToken token) {
            return token.Type == JTokenType.Object;
        }
    }
}
