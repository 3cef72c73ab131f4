/*
 * One query result entry: the projected items together with metadata describing them.
 */
using System.Collections.Generic;
using ElviRa.AssetRepository.Helpers;

namespace ElviRa.AssetRepository.Bulk.YamlCommands
{
    public class MetaResultForProjection
    {
        public object resultItems { get; set; }
        public IEnumerable<ResultMetaData> resultMetaData { get; set; }
    }
}
