namespace ElviRa.Morpheus.Specifications
{
	using Configuration;
	using Sql;
	using Transform;
	using Utility;

	/// <summary>
	/// Adds an int date key next to a custom date field, named after the slice with Key on the end,
	/// by converting the date read through the shared extractor into a DateKey.
	/// </summary>
	internal class CustomDateKeyFieldSpecification : CustomDateFieldSpecification
	{
		public CustomDateKeyFieldSpecification(DimensionSpecification dimension, CustomDateSlice slice, CustomDateFieldValueExtractor valueExtractor) 
			: base(dimension, slice.SliceName + "Key", slice, valueExtractor)
		{
		}

		public override Column GetColumn()
		{
			return new Column(ColumnName, System.Data.SqlDbType.Int)
					   {
						   Description = _slice.AnalyticsLabel + " Key",
						   Explanation = _slice.AnalyticsDescription + " Key",
						   ExcludedFromAdHoc = ExcludedFromAdHoc,
					   };
		}

		public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader)
		{
			var getDate = inputReader.DateTimeGetter(_valueExtractor.ColumnAlias);

			// A missing date becomes -1, the same value that GetBlankValue returns; any other date
			// becomes its DateKey, converted to int.
			outputReader.Extend<int>(ColumnName, () =>
													{
														var date = getDate();
														if (!date.HasValue)
															return -1;

														return new DateKey(date.Value);
													});
		}

		public override object GetBlankValue()
		{
			return -1;
		}

		public override object GetNotApplicableValue()
		{
			// -2 keeps not-applicable apart from blank (-1) in the key column.
			return -2;
		}
	}
}
