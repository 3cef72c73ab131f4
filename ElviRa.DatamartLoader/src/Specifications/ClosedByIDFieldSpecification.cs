/*
 * Supplies the nullable integer ID of the user who closed an item, hidden from ad hoc use. The
 * value is selected from the ClosedAudit alias and copied unchanged into the transform output.
 */
using System.Data;

using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications {
	internal class ClosedByIDFieldSpecification : FieldSpecification {
		public ClosedByIDFieldSpecification(DimensionSpecification dimension) : base(dimension, "ClosedByID") { }

		public override Column GetColumn() {
			return new NullableColumn(ColumnName, SqlDbType.Int, 0) {
				Description = "Closed By ID",
				Explanation = @"The ID of the user who closed this item.",
				HideInAdHoc = 1
			};
		}

		public override string SelectExpression {
			// ClosedAudit is not joined here; the shown join that introduces it is in
			// ClosedByNameFieldSpecification.JoinAtClause.
			get { return @"ClosedByID=ClosedAudit.ChangedByID"; }
		}

		public override ParameterizedSql JoinAtClause(Moment moment) {
			return null;
		}

		public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader) {
			var closedByIDGetter = inputReader.ValueGetter<int?>("ClosedByID");
			outputReader.Extend(ColumnName, closedByIDGetter);
		}
	}
}
