/*
 * Exposes the AuditID of the instigator's last change to this asset. The AuditID comes from the
 * AssetAuditChangedByLast row that matches the asset's ID and AssetType with ChangedByID equal to
 * the instigator. The left join is built once per asset table and cached in the context map under
 * the table plus "MyLastChangeMoment".
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	///<summary>
	///Returns the current person's last change moment.
	///</summary>
	public class MyLastChangeMoment : IAttributeCalculation {
		const string Calculation = "MyLastChangeMoment";

		IAssetType _assetType;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer){
			_assetType = assetType;
		}

		public AttributeType ResultType {
			get { return AttributeType.Opaque; }
		}

		public Expression GetExpression(ICalculationContext ctx) {
			JoinClause change = JoinChangedByLast(ctx.EnlistAssetTable(_assetType), ctx.Instigator, ctx.Map, ctx.Generate);
			return change["AuditID"];
		}

		static JoinClause JoinChangedByLast(FromClause assetTable, Expression instigator, IDictionary map, AliasGenerator generate) {
			// The key holds only the table and the constant, not the instigator, so later calls on
			// the same map reuse the join built for the first instigator.
			object pairKey = new Pair<FromClause, string>(assetTable, Calculation);

			object resultTable = map[pairKey];
			if(resultTable == null)
				map[pairKey] = resultTable = BuildChangedByLastJoin(assetTable, instigator, generate);

			return (JoinClause)resultTable;
		}

		static JoinClause BuildChangedByLastJoin(FromClause assetTable, Expression instigator, AliasGenerator generate) {
			// A left join, so an asset the instigator never changed still appears, with a null
			// AuditID.
			JoinClause changedByLast = assetTable.LeftJoin("AssetAuditChangedByLast", generate.Alias(Calculation));

			// Matching both ID and AssetType ties the row to this exact asset.
			changedByLast.OnFieldsEqual("ID", "ID");
			changedByLast.OnFieldsEqual("AssetType", "AssetType");
			changedByLast.OnFieldEqual("ChangedByID", instigator);
			return changedByLast;
		}
	}
}
