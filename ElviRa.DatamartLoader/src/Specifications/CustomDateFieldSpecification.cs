namespace ElviRa.Morpheus.Specifications
{
	using System;
	using System.Data;
	using Sql;
	using Transform;
	using Configuration;

	/// <summary>
	/// Adds a custom date attribute of a dimension as a nullable DateTime column. The select
	/// expression and the join come entirely from a CustomDateFieldValueExtractor, and the
	/// transform copies the date read under the extractor's alias to ColumnName. Because the
	/// extractor hands out its select expression and join only once, a date field and a date-key
	/// field that share one extractor add the SQL only once, and both read the same alias.
	/// </summary>
	internal class CustomDateFieldSpecification : FieldSpecification
	{
		protected readonly CustomDateSlice _slice;
		protected readonly CustomDateFieldValueExtractor _valueExtractor;
		private string _prefix;

		public CustomDateFieldSpecification(DimensionSpecification dimension, CustomDateSlice slice, CustomDateFieldValueExtractor valueExtractor) 
			: this(dimension, slice.SliceName, slice, valueExtractor)
		{
		}

		/// <summary>
		/// The name parameter lets a subclass use a different field name, such as a key variant,
		/// while reusing the slice and the extractor.
		/// </summary>
		protected CustomDateFieldSpecification(DimensionSpecification dimension, string name, CustomDateSlice slice, CustomDateFieldValueExtractor valueExtractor)
			: base(dimension, name)
		{
			_slice = slice;
			_valueExtractor = valueExtractor;
		}

		public override Column GetColumn()
		{
			return new NullableColumn(ColumnName, SqlDbType.DateTime)
					   {
						   Description = _slice.AnalyticsLabel,
						   Explanation = _slice.AnalyticsDescription,
					   };
		}

		public override string SelectExpression
		{
			// The first read takes the extractor's expression; later reads get null, because the
			// extractor clears it after handing it out.
			get { return _valueExtractor.SelectExpression; }
		}

		public override ParameterizedSql JoinClause
		{
			// Same one-shot behaviour: after the first call this returns an empty clause.
			get { return _valueExtractor.JoinClause; }
		}

		public override ParameterizedSql JoinAtClause(Moment moment)
		{
			return _valueExtractor.JoinAtClause(moment);
		}

		public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
		{
			// Reads the extractor's alias rather than Name, since the extractor chose the alias in
			// the select.
			var getter = inputReader.DateTimeGetter(_valueExtractor.ColumnAlias);

			outputReader.Extend(ColumnName, getter);
		}

		protected override string ColumnNamePrefix
		{
			// A prefix set through Prefix takes precedence over the base prefix.
			get { return _prefix ?? base.ColumnNamePrefix; }
		}

		public CustomDateFieldSpecification Prefix(string prefix)
		{
			_prefix = prefix;
			return this;
		}
	}
}
