/*
 * Builds parts of the bulk result summary: action counts with optional token arrays, the list of
 * failures, and the JSON form of a failed command with an error object attached.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ElviRa.AssetRepository.Bulk;
using ElviRa.AssetRepository.Bulk.YamlCommands;
using YamlDotNet.RepresentationModel;

namespace ElviRa.AssetRepository.Helpers
{
    public class YamlCommandResultHelper
    {
        public static ProcessBulkCommandActionResult CreateResultItem(IList<string> oidTokens,
            bool includeOidTokens)
        {
            // If true, a full result carries both count and tokens; three tokens give Count 3 plus
            // those three tokens. If false, only the count is returned.
            if (includeOidTokens)
            {
                return new ProcessBulkCommandFullResult()
                {
                    Count = oidTokens.Count(),
                    OidTokens = oidTokens.ToArray()
                };
            }
            else
            {
                return new ProcessBulkCommandActionResult()
                {
                    Count = oidTokens.Count()
                };
            }

        }

        public static ProcessBulkCommandFailuresResult CreateCommandFailuresResult(IEnumerable<JObject> failures)
        {
            return new ProcessBulkCommandFailuresResult()
            {
                Count = failures.Count(),
                Commands = failures.ToArray()
            };
        }

        /// <summary>
        /// The command's mapping node is converted to JSON, and an "error" object holding the
        /// exception message and source document index is added to it. Because JObject.Add throws
        /// on a duplicate name, a command that already has an "error" key makes this throw.
        /// </summary>
        public static JObject CreateFailedCommandOutputNode(YamlMappingNode node, int sourceCommandIndex, System.Exception exception)
        {
            var errorNode = new JObject
            {
                {AssetRepositoryConstants.ErrorMessageKey, exception.Message},
                {AssetRepositoryConstants.ErrorSourceCommandIndexKey, sourceCommandIndex},
            };

            var failedCommandAsJObject = node.JObjectFromMappingNode();
            failedCommandAsJObject.Add(AssetRepositoryConstants.ErrorKey, errorNode);
            return failedCommandAsJObject;
        }
    }
}
