/*
 * Turns the closing timestamp ClosedDateUTC from the input row into an integer date key, using -1
 * when there is no date and -2 for not-applicable rows. It adds no select text or join of its own.
 */
using System.Data;

using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications {
	internal class ClosedDateKeyFieldSpecification : FieldSpecification {
		public ClosedDateKeyFieldSpecification(DimensionSpecification dimension) : base(dimension, "ClosedDateKey") { }

		public override Column GetColumn() {
			return new NullableColumn(ColumnName, SqlDbType.Int, 0) {
				Description = "Closed Date Key",
				Explanation = @"The date this item was Closed.",
				HideInAdHoc = 1
			};
		}

		public override string SelectExpression { get { return ""; } }

		public override ParameterizedSql JoinAtClause(Moment moment) {
			return null;
		}

		public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader) {
			var getDate = inputReader.DateTimeGetter("ClosedDateUTC");
			outputReader.Extend(ColumnName, () => {
				var date = getDate();
				// A missing date yields -1, the same value GetBlankValue reports, so items that
				// were never closed look like blank rows.
				return date==null ? -1 : (int) new DateKey(date.Value);
			});
		}

		public override object GetBlankValue() {
			return -1;
		}

		public override object GetNotApplicableValue() {
			return -2;
		}
	}
}
