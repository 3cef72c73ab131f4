/*
 * Produces an integer date key for the completion date. Nothing is selected or joined here, so the
 * DoneDate column must already be in the reader, or GetOrdinal fails. The transform converts that
 * date with DateKey and falls back to -1 when it is null.
 */
using System.Data;

using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications {
	internal class DoneDateKeyFieldSpecification : FieldSpecification {
		public DoneDateKeyFieldSpecification(DimensionSpecification dimension) : base(dimension, "DoneDateKey") { }

		public override Column GetColumn() {
			return new NullableColumn(ColumnName, SqlDbType.Int, 0) {
				Description = "Complete Date Key",
				Explanation = @"The date this item was considered Complete based on the current Reporting Category settings.",
				HideInAdHoc = 1
			};
		}

		/// <summary>
		/// Nothing is selected here, because the key is derived in the transform from the DoneDate
		/// column.
		/// </summary>
		public override string SelectExpression { get { return ""; } }

		public override ParameterizedSql JoinAtClause(Moment moment) {
			return null;
		}

		public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader) {
			var getDate = inputReader.DateTimeGetter("DoneDate");
			outputReader.Extend(ColumnName, () => {
				var date = getDate();
				// Items never completed get -1, the blank value.
				return date==null ? -1 : (int) new DateKey(date.Value);
			});
		}

		public override object GetBlankValue() {
			return -1;
		}

		/// <summary>
		/// -2 is the not-applicable key, kept distinct from the -1 used for blank values and for
		/// items with no completion date.
		/// </summary>
		public override object GetNotApplicableValue() {
			return -2;
		}
	}
}
