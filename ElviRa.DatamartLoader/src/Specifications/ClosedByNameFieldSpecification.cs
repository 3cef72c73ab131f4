/*
 * Supplies the closer's name as a nullable NVarChar(4000) column. It joins the closing audit row
 * and the member that row names, then passes the selected name through to the transform output
 * unchanged.
 */
using System.Data;

using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications {
	internal class ClosedByNameFieldSpecification : FieldSpecification {
		public ClosedByNameFieldSpecification(DimensionSpecification dimension) : base(dimension, "ClosedByName") { }

		public override Column GetColumn() {
			return new NullableColumn(ColumnName, SqlDbType.NVarChar, 4000) {
				Description = "Closed By Name",
				Explanation = @"The user who closed this item."
			};
		}
		public override string SelectExpression {
			get { return "ClosedByName=ClosedMember.Name"; }
		}

		public override ParameterizedSql JoinAtClause(Moment moment) {
			// Left joins keep items that have no ClosedAuditID or no matching member; the name
			// then arrives as null, since ValueGetter maps DBNull to null.
			return @"left join Audit ClosedAudit on ClosedAudit.ID=ClosedAuditID
							left join Member_Now ClosedMember on ClosedAudit.ChangedByID=ClosedMember.ID ";
		}

		public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader) {
			var getClosedByName = inputReader.ValueGetter<string>("ClosedByName");
			outputReader.Extend(ColumnName, getClosedByName);
		}
	}
}
