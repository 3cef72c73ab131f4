namespace ElviRa.Morpheus.Specifications
{
	using System.Data;
	using Sql;
	using Transform;

	/// <summary>
	/// Adds a reporting category name to a dimension. It selects a state code, by default
	/// Status_Now.RollupState and otherwise a column chosen through SourceColumn, under a fixed
	/// alias. The transform reads that code as a byte and turns it into an AssetStateName from
	/// Dim.AssetState. The blank value starts as Future and can be changed through SetBlankValue; a
	/// not-applicable row reads N/A.
	/// </summary>
	public class ReportingCategoryFieldSpecification : FieldSpecification
	{
		/// <summary>
		/// The default expects a Status_Now table in the query; a dimension that has none must call
		/// SourceColumn.
		/// </summary>
		private string _sourceColumn = "Status_Now.RollupState";
		private object _blankValue = "Future";

		public ReportingCategoryFieldSpecification(DimensionSpecification dimension, string name)
			: base(dimension, name)
		{
		}

		public override Column GetColumn()
		{
			return new NullableColumn(ColumnName, SqlDbType.VarChar, 20)
					   {
						   Description = "Reporting Category",
					   };
		}

		public override string SelectExpression
		{
			// For example, with the default this gives
			// _OidForReportingCategoryKey=Status_Now.RollupState.
			get { return string.Format("{0}={1}", ReportingCategoryAlias, _sourceColumn); }
		}

		protected string ReportingCategoryAlias
		{
			get { return "_OidForReportingCategoryKey"; }
		}

		public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
		{
			// Reading the value as a byte means the chosen source column must be a tinyint code.
			var getRollUpState = inputReader.ByteGetter(ReportingCategoryAlias);
			var lookupCustomREportingCategory = Lookups.GetLookupFrom<int, string>(
				"Dim.AssetState",
				"AssetStateOid",
				"AssetStateName");

			outputReader.Extend<string>(ColumnName,
										() =>
										{
											byte rollUpState = getRollUpState();
											return lookupCustomREportingCategory(rollUpState);
										});
		}

		public ReportingCategoryFieldSpecification SourceColumn(string sourceColumn)
		{
			// This must be called before SelectExpression is read; the fluent return lets it chain
			// after construction.
			_sourceColumn = sourceColumn;
			return this;
		}

		public override object GetNotApplicableValue()
		{
			return "N/A";
		}

		public void SetBlankValue(object value)
		{
			_blankValue = value;
		}

		public override object GetBlankValue()
		{
			return _blankValue;
		}
	}
}
