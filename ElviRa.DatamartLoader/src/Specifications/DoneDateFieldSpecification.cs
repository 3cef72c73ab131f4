/*
 * Supplies an item's completion date as of the load moment. The join picks at most one audit per
 * item, the select reads that audit's ChangeDateUTC, and the transform copies it unchanged, giving
 * null for items that are not currently complete.
 */
using System.Data;

using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications {
	internal class DoneDateFieldSpecification : FieldSpecification {
		/// <summary>
		/// Formatted into the SQL both as dbo.{1} and as the outer {1}.ID reference, so it must
		/// name the asset table that the base query joins under that same name.
		/// </summary>
		private readonly string _assetTableName;

		public DoneDateFieldSpecification(DimensionSpecification dimension, string assetTableName) : base(dimension, "DoneDate") {
			_assetTableName = assetTableName;
		}

		public override Column GetColumn() {
			return new NullableColumn(ColumnName, SqlDbType.DateTime, 0) {
				Description = "Complete Date",
				Explanation =
					@"The date this item was considered Complete based on the current Reporting Category settings."
			};
		}

		public override string SelectExpression {
			get { return @"DoneDate=DoneDateAudit.ChangeDateUTC"; }
		}

		/// <summary>
		/// Each audit's prior state comes from the latest BaseAsset and asset-table rows at or
		/// before the previous audit. Its done flag is compared with the flag of the item's current
		/// BaseAsset and EffectiveAssetState rows from the outer query. A state counts as done at
		/// 128 or more, and RollupState is used instead (0 if none) when AssetState is 64. For
		/// example, take audits 10, 20 and 30 with states 0, 128 and 130, and a current state of
		/// 130. Audits 10 and 20 have prior flags that differ from the current flag, so audit 20,
		/// the newer of the two, is chosen.
		/// </summary>
		public override ParameterizedSql JoinAtClause(Moment moment) {
			// For each audit up to the moment, this compares the item's done state before and
			// after that audit and keeps only the audits where the state changed. The newest such
			// audit per item is kept, and only if it marks the item as done. The completion date
			// is that audit's ChangeDateUTC, and items reopened after completing get no date.
			return string.Format(@"outer apply (
                select AuditID
                from(
					select aap.AuditID AuditID, done.value Done, ROW_NUMBER() over(partition by aap.ID order by aap.AuditID desc) R
                    from(
							select AA.ID, AA.AssetType, AA.AuditID, (
									select top 1 AuditID
                                    from dbo.AssetAudit APrior
                                    where
										APrior.ID = AA.ID and
                                        APrior.AssetType = AA.AssetType and
                                        APrior.AuditID < AA.AuditID
                                    order by AuditID desc
								) PriorAuditID
                            from dbo.AssetAudit AA
                            where AA.AuditID <= {0}
                    )aap
					outer apply(select top 1 AssetState from dbo.BaseAsset ba where aap.PriorAuditID is not null and ba.ID = aap.ID and ba.AuditBegin <= aap.PriorAuditID order by ba.AuditBegin desc) ba_p
					   outer apply(select top 1 RollupState
                           from dbo.{1} pwi_p
                           left
						   join dbo.Status_Now s_p on s_p.ID = pwi_p.StatusID
                           where aap.PriorAuditID is not null and pwi_p.ID = aap.ID and pwi_p.AuditBegin <= aap.PriorAuditID order by pwi_p.AuditBegin desc) pwi_p
					   cross apply(select
							case when ba_p.AssetState = 64 then isnull(pwi_p.RollupState, 0) else ba_p.AssetState end value_p,
	   						case when BaseAsset.AssetState = 64 then isnull(EffectiveAssetState.RollupState, 0) else BaseAsset.AssetState end value) eas
					  cross apply(select
							case when eas.value_p is null then 0 when eas.value_p < 128 then 0 else 1 end value_p,
		  						case when eas.value < 128 then 0 else 1 end value) done
							where aap.ID = {1}.ID and aap.AssetType = {1}.AssetType
							and BaseAsset.AssetState < 255 and(ba_p.AssetState is null or ba_p.AssetState < 255)
							and done.value_p != done.value
				) _
				where R = 1 and Done = 1
			) done
			left join dbo.Audit DoneDateAudit on DoneDateAudit.ID = done.AuditID", moment.Id, _assetTableName);
		}

		public override void ExtendTransform(System.Data.IDataReader inputReader, TransformReader outputReader) {
			var getDoneDate = inputReader.DateTimeGetter("DoneDate");
			outputReader.Extend(ColumnName, getDoneDate);
		}
	}
}
