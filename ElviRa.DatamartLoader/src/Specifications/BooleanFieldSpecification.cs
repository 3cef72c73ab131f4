/*
 * Describes a yes/no field whose warehouse column holds text, not a bit. The select expression
 * turns the source column into the strings "True" or "False", and the blank and not-applicable
 * fillers both use "False".
 */
using System.Data;

using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications {
	public class BooleanFieldSpecification : FieldSpecification {
		private readonly string _sourceColumn;
		private readonly string _explanation;
		private readonly string _description;

		public BooleanFieldSpecification(DimensionSpecification dimension, string name, string sourceColumn, string description, string explanation) : base(dimension, name) {
			_sourceColumn = sourceColumn;
			_description = description;
			_explanation = explanation;
		}

		public override Column GetColumn() {
			return new Column(ColumnName, SqlDbType.NVarChar, 10) {
				Description = _description,
				Explanation = _explanation
			};
		}

		public override string SelectExpression {
			get {
				// Example: with ColumnName IsOpen and source Flag this yields "IsOpen = case Flag
				// when 1 then 'True' else 'False' end "; NULL and every value other than 1 fall to
				// the else branch.
				return ColumnName + " = case " + _sourceColumn + " when 1 then '" 
					+ bool.TrueString + "' else '" + bool.FalseString + "' end ";
			}
		}

		public override object GetBlankValue() {
			return bool.FalseString;
		}

		public override object GetNotApplicableValue() {
			return bool.FalseString;
		}
	}
}
