/*
 * Returns the change date of the audit row that a database function identifies as the asset's done
 * moment. The initializer is the function name. The join is built by OUTER APPLYing
 * dbo.<initializer>(ID, AssetType) and then left-joining Audit on the function's AuditID. That
 * join is cached in the context map under the table plus the function name. DoneDateUTC marks the
 * dates as UTC, and DoneDate converts them to the meta model's time zone during Initialize.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Domain.Calculations {
	public abstract class DoneDateBase : IAttributeCalculation, ITransformCalculation {
		public ITransformer FromDb { get; protected set; }

		string _assetTypeToken;
		string Calculation;

		///<summary>
		///Initializes the DoneDate calculation from the specifid fields.
		///</summary>
		public virtual void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetTypeToken = assetType.Token;
			// The initializer serves both as the cache key and as the function name, so an
			// initializer F produces a call to dbo.F.
			Calculation = initializer;
		}

		public AttributeType ResultType {
			get { return AttributeType.Date; }
		}

		public Expression GetExpression(ICalculationContext ctx) {
			FromClause done = JoinAudit(ctx.Table.Unwrapped, ctx.Map, ctx.Generate);
			return done["ChangeDateUTC"];
		}

		FromClause JoinAudit(FromClause assetTable, IDictionary map, AliasGenerator generate) {
			// Keying by the function name keeps separate joins for calculations that use different
			// functions on the same table.
			object pairKey = new Pair<FromClause, string>(assetTable, Calculation);

			object resultTable = map[pairKey];
			if(resultTable == null)
				map[pairKey] = resultTable = BuildAuditJoin(assetTable, generate);

			return (FromClause)resultTable;
		}

		JoinClause BuildAuditJoin(FromClause assetTable, AliasGenerator generate) {
			// OUTER APPLY keeps assets for which the function returns no row; the later left join
			// then yields a null date instead of dropping the asset.
			JoinClause outerApply = assetTable.OuterApply(Expression.Function("dbo." + Calculation, assetTable["ID"], assetTable["AssetType"]), generate.Alias(_assetTypeToken + "Done"));

			JoinClause auditTable = outerApply.LeftJoin("Audit", generate.Alias(_assetTypeToken + "DoneAudit"));
			auditTable.OnFieldsEqual("ID", "AuditID");

			return auditTable;
		}
	}

	public class DoneDateUTC : DoneDateBase {
		public DoneDateUTC() {
			FromDb = MarkAsUTC.Instance;
		}
	}

	///<summary>
	///Gets the date on which an item was completed.
	///</summary>
	public class DoneDate : DoneDateBase {
		public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			base.Initialize(meta, assetType, initializer);
			// The base Initialize runs first so the token and function name are set; then the
			// time-zone transformer is created.
			FromDb = new UTCToLocal(meta.CurrentTimeZone);
		}
	}
}
