/*
 * Loads a bridge table for one custom tag definition, pairing each tag row's ID, named AssetKey,
 * with its Value. The table name, the description and the label of the value column all come from
 * the CustomTagValue given at construction.
 */
using System.Data;

using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Specifications {
	public class CustomTagBridgeLoader : BridgeLoader {
		private readonly CustomTagValue _tagValue;

		public CustomTagBridgeLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment, CustomTagValue customTagValue)
				: base(extractFromConnection, loadToConnection, moment) {
			_tagValue = customTagValue;
		}

		public override string Name { get { return OutputTableName; } }
		public override string OutputTableName { get { return _tagValue.CustomTagBridgeTableName; } }
		public override string Description { get { return _tagValue.AnalyticsDescription; } }

		public override TableSchema DesiredSchema {
			get {
				return new TableSchema {
					new PKColumn("AssetKey", SqlDbType.Int),
					new PKColumn("Value", SqlDbType.NVarChar, 1000) { IsNative = true, Description = _tagValue.AnalyticsLabel },
				};
			}
		}

		protected override ParameterizedSql ExtractionSql {
			get {
				// Moment.Id is formatted into the text and compared with the audit bounds. A row
				// counts when it began at or before the moment and had not ended by then, and a
				// null AuditEnd means it is still current. The definition is passed as the ?
				// parameter.
				return new ParameterizedSql(
					string.Format(
						@"SELECT Tags.ID AssetKey, Value
                          FROM CustomTag Tags
                          where Tags.AuditBegin<={0} and (Tags.[AuditEnd] is null or {0} < Tags.[AuditEnd]) and Tags.Definition=?"
						, Moment.Id), _tagValue.AttributeDefinition
				);
			}
		}

		public override bool ExcludedFromAdHoc { get { return false; } }
	}
}
