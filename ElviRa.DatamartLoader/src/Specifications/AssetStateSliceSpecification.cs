/*
 * Converts a byte asset-state value, read under the select alias that the base slice provides,
 * into its surrogate key by looking it up from AssetStateOid to AssetStateKey in Dim.AssetState,
 * and adds that key as an int output column.
 */
namespace ElviRa.Morpheus.Specifications
{
	using System.Data;
	using Sql;
	using Transform;

	public class AssetStateSliceSpecification : ExtractSliceSpecification
	{
		public AssetStateSliceSpecification(string name, string sourceColumn)
			: base(name, sourceColumn)
		{
		}

		public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
		{
			var getAssetState = inputReader.ByteGetter(SelectAlias);
			var lookupKey = Lookups.GetLookupFrom<int, int>("Dim.AssetState", "AssetStateOid", "AssetStateKey");
			
			outputReader.Extend<int>(ColumnName, () => lookupKey(getAssetState()));
		}
	}
}
