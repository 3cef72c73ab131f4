/*
 * Produces the AssetTypeKey slice of a fact: it selects a source column under a private alias,
 * then turns each asset type name read back into its Dim.AssetType key during the transform.
 */
namespace ElviRa.Morpheus.Specifications
{
	using System.Data;
	using Sql;
	using Transform;

	public class AssetTypeSliceSpecification : SliceSpecification
	{
		private readonly string SourceColumn;

		public AssetTypeSliceSpecification(string sourceColumn) : base("AssetTypeKey", null, null)
		{
			SourceColumn = sourceColumn;
		}

		public override string SelectExpression
		{
			// For a ColumnName of AssetTypeKey and a source column Asset.Type, this yields
			// "_AssetTypeFor AssetTypeKey=Asset.Type" without the space.
			get { return SelectAlias + "=" + SourceColumn; }
		}

		public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
		{
			var getAssetType = inputReader.StringGetter(SelectAlias);

			// Built once per transform, the lookup maps AssetTypeName to AssetTypeKey and is
			// called once for each row.
			var lookupKey = Lookups.GetLookupFrom<string, int>("Dim.AssetType", "AssetTypeName", "AssetTypeKey");

			outputReader.Extend<int>(ColumnName, () => lookupKey(getAssetType()));

		}

		/// <summary>
		/// The alias hides the raw name column from the output, so only the looked-up key appears
		/// under ColumnName.
		/// </summary>
		protected string SelectAlias
		{
			get { return "_AssetTypeFor" + ColumnName; }
		}
	}
}
