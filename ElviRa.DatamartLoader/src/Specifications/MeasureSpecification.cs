/*
 * A fact measure copied from a source column. The select emits ColumnName=SourceColumn into a
 * nullable Real column, with no join by default. Subclasses override GetColumn, SelectExpression
 * or JoinClause.
 */
using System.Data;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications
{
    public class MeasureSpecification : ColumnSpecification
    {
	    public readonly string ColumnName;
	    private readonly string SourceColumn;
	    private readonly string _description;

		/// <summary>
		/// Leaves the description and explanation null; Explanation can be set later through its
		/// property.
		/// </summary>
		public MeasureSpecification(string columnName, string sourceColumn) : this(columnName, sourceColumn, null, null)
		{}

		public MeasureSpecification(string columnName, string sourceColumn, string description, string explananation)
		{
            SourceColumn = sourceColumn;
			ColumnName = columnName;
	        _description = description;
	        Explanation = explananation;
		}

        public virtual Column GetColumn()
        {
            return new NullableColumn(ColumnName,SqlDbType.Real) { Description = _description, Explanation = Explanation };
        }

        public virtual string SelectExpression 
		{ 
			get{ return ColumnName + "=" + SourceColumn; }
        }

        /// <summary>
        /// Null means the measure needs no extra join.
        /// </summary>
        public virtual string JoinClause{ get { return null; } }


        public string Explanation { get; set; }
    }
}
