namespace ElviRa.Morpheus.Specifications
{
	using System.Data;
	using Transform;

	/// <summary>
	/// Adds the fact's DateKey slice from Day.DateKey and marks it as part of the primary key.
	/// </summary>
	public class DateSliceSpecification : SliceSpecification
	{
		public DateSliceSpecification() : base("DateKey", null, null)
		{
			IsInPrimaryKey = true;
		}

		public override string SelectExpression
		{
			get { return ColumnName + "=Day.DateKey"; }
		}

		public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
		{
		}
	}
}
