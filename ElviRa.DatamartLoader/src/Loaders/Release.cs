/*
 * Specifies the Release dimension from the Release and BaseAsset tables. It carries the name,
 * nullable version, release date, value stream key and name, and the asset state, read explicitly
 * from BaseAsset.AssetState.
 */
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Release : DimensionSpecification
        {
            public Release() : base("Release")
            {
                SourceTables = new[] { "Release", "BaseAsset" };
                var valueStream = new ValueStream();

                AddStringField("Name", "BaseAsset.Name");
                AddStringField("Version", "Release.Version").Nullable();
                // The date column is described as Release Date.
                AddDateField("Date", "Release.Date", "Release Date");
                AddRelatedKey("ValueStreamKey", "Release.ValueStreamID", valueStream).HideInAdHoc();
                // The value stream name goes through AddNotDeadRelatedField rather than
                // AddRelatedField, and the key before it is hidden in ad hoc use.
                AddNotDeadRelatedField("ValueStreamName", "Release.ValueStreamID", valueStream["Name"]);
                AddAssetState().SourceColumn("BaseAsset.AssetState");
            }
        }
    }
}
