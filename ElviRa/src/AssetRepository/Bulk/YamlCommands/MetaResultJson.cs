using System.Collections.Generic;
using ElviRa.AssetRepository.Helpers;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class MetaResultJson
    {
        //Need to use inline json rather than formalize a verbose json object
        public string resultItem { get; set; }
        /// <summary>
        /// Lowercase names keep the serialized field names as they are.
        /// </summary>
        public IEnumerable<ResultMetaData> resultMetaData { get; set; }
    }
}
