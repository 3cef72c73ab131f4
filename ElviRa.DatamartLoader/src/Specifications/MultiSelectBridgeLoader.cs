/*
 * Loads the bridge table for a multi-select custom list slice, copying PrimaryID and ForeignID
 * from each CustomRelation row that has the slice's definition. The table name, the description,
 * the two key column names and the definition all come from the CustomListSlice.
 */
using System.Data;

using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications {
	internal class MultiSelectBridgeLoader : BridgeLoader {
		private readonly CustomListSlice _slice;

		public MultiSelectBridgeLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment, CustomListSlice customListSlice)
				: base(extractFromConnection, loadToConnection, moment) {
			_slice = customListSlice;
		}

		public override string Name { get { return OutputTableName; } }
		public override string OutputTableName { get { return _slice.MultiSelectBridgeTableName; } }
		public override string Description { get { return _slice.AnalyticsDescription; } }

		public override TableSchema DesiredSchema {
			get {
				return new TableSchema {
					new PKColumn(_slice.DimName + "Key", SqlDbType.Int),
					new PKColumn(_slice.ReferenceDimension + "Key", SqlDbType.Int),
				};
			}
		}

		/// <summary>
		/// Moment is not used in this query, so it takes the rows whose AuditEnd is null, whatever
		/// the load moment.
		/// </summary>
		protected override ParameterizedSql ExtractionSql {
			get {
				return new ParameterizedSql(
					@"SELECT PrimaryID, ForeignID FROM CustomRelation WHERE Definition = ? AND AuditEnd IS NULL", _slice.AttributeDefinition
				);
			}
		}

		public override bool ExcludedFromAdHoc { get { return false; } }
	}
}
