namespace ElviRa.Morpheus.Specifications
{
	using Configuration;
	using Sql;
	using Utility;

	/// <summary>
	/// Defines a dimension over one custom list type from the List table. It adds a name field, an
	/// order field from Rank and an asset state, and keeps the audit columns out of ad hoc use.
	/// Both public constructors pass through to the protected one.
	/// </summary>
	public class ListDimensionSpecification : DimensionSpecification
	{
		public ListDimensionSpecification(CustomListDimension config) 
			: this(config.DimensionName, config.CustomListType, config.AnalyticsLabel)
		{
		}

		/// <summary>
		/// Without configuration, the description comes from the name; for example, Priority gives
		/// "Priority Values".
		/// </summary>
		public ListDimensionSpecification(string name, string listAssetType)
			: this(name, listAssetType, name.Spaced() + " Values")
		{
		}

		protected ListDimensionSpecification(string name, string listAssetType, string description) : base(name, description)
		{
			SourceTables = new[]
							   {
								   "List"
							   };

			WhereClause = new ParameterizedSql("where List.AssetType=?", listAssetType);

			AddField(new ListNameFieldSpecification(this));
			AddField(new RankFieldSpecification(this));
			AddAssetState()
				.SetBlankValue("Active");

			// These fields come from the base dimension, so they exist before this constructor
			// body runs.
			CreateDate.ExcludedFromAdHoc = true;
			ModifiedDate.ExcludedFromAdHoc = true;
			CreatedByKey.ExcludedFromAdHoc = true;
			ModifiedByKey.ExcludedFromAdHoc = true;
		}
	}
}
