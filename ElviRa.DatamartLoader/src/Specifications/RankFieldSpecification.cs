namespace ElviRa.Morpheus.Specifications
{
	using System.Data;
	using Sql;
	using Utility;

	/// <summary>
	/// Adds the Order field of a dimension from the Rank table, using -1 for blank rows and -2 for
	/// not-applicable ones.
	/// </summary>
	public class RankFieldSpecification : FieldSpecification
	{
		public RankFieldSpecification(DimensionSpecification dimension)
			: base(dimension, "Order")
		{
		}

		public override Column GetColumn()
		{
			return new Column(ColumnName, SqlDbType.Int)
			{
				Description = Name.Spaced()
			};
		}

		public override string SelectExpression
		{
			// Order is bracketed because it is a reserved word in SQL.
			get { return ColumnName + " = [" + TableAlias + "].[Order]"; }
		}

		public override ParameterizedSql JoinClause
		{
			// This is an inner join, so dimension rows without a Rank row are left out of the
			// result.
			get { return (ParameterizedSql)string.Format("join Rank [{0}] on [{0}].ID={1}", TableAlias, Dimension.SourceID); }
		}

		protected string TableAlias
		{
			get { return Name; }
		}

		public override object GetBlankValue()
		{
			return -1;
		}

		public override object GetNotApplicableValue()
		{
			return -2;
		}
	}
}
