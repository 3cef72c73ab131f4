/*
 * Defines the closed-date field of a dimension. The join brings in the Audit row named by
 * ClosedAuditID under the alias ClosedAudit, the select reads that row's ChangeDateUTC, and the
 * transform copies the value unchanged, null included.
 */
using System.Data;

using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications {
	internal class ClosedDateUTCFieldSpecification : FieldSpecification {
		public ClosedDateUTCFieldSpecification(DimensionSpecification dimension) : base(dimension, "ClosedDateUTC") { }

		public override Column GetColumn() {
			return new NullableColumn(ColumnName, SqlDbType.DateTime, 0) {
				Description = "Closed Date",
				Explanation = @"The date this item was Closed."
			};
		}

		public override string SelectExpression {
			get { return @"ClosedDateUTC=ClosedAudit.ChangeDateUTC"; }
		}

		public override ParameterizedSql JoinAtClause(Moment moment) {
			// A left join keeps items that are not closed, giving them a null ClosedDateUTC.
			return @"left join Audit ClosedAudit on ClosedAudit.ID=ClosedAuditID";
		}

		public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader) {
			// DateTimeGetter checks for DBNull before reading, so items that are still open pass
			// through as null rather than throwing.
			var getClosedDate = inputReader.DateTimeGetter( "ClosedDateUTC");
			outputReader.Extend(ColumnName, getClosedDate);
		}
	}
}
