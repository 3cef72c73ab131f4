/*
 * Runs a query string three ways: with metadata, as raw text, or as a sequence of objects.
 */
using System.Collections.Generic;
using ElviRa.AssetRepository.Bulk.YamlCommands;

namespace ElviRa.AssetRepository.Bulk
{
    public interface IProcessYamlQuery
    {
        MetaResultJson RetrieveWithMeta(string query);
        string RetrieveRaw(string query);
        IEnumerable<object> Retrieve(string query);
    }
}
