/*
 * Reads one field from the Audit row referenced by the asset's ClosedAuditID. ClosedAuditBase
 * left-joins Audit once per asset table, caches that join in the context map, and returns the
 * field passed to its constructor. ClosedDateBase fixes that field to ChangeDateUTC and the type
 * to Date. ClosedDateUTC marks the values as UTC, while ClosedDate converts them to the meta
 * model's current time zone. Initialize must run first, because it stores the asset type used to
 * enlist the table and name the alias.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Domain.Calculations {
  public abstract class ClosedAuditBase:IAttributeCalculation
  {
    /// <summary>
    /// The key suffix is the same for every subclass, so for one asset table ClosedBy and
    /// ClosedDate reuse a single Audit join.
    /// </summary>
    protected const string Calculation = "ClosedAudit";

    protected IAssetType AssetType;
    readonly string _fieldName;

    protected ClosedAuditBase(string fieldName)
    {
      _fieldName = fieldName;
    }

    public virtual void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
    {
      AssetType = assetType;
    }

    public Expression GetExpression(ICalculationContext ctx)
    {
      FromClause audit = JoinAudit(ctx.EnlistAssetTable(AssetType), ctx.Map, ctx.Generate);
      return audit[_fieldName];
    }

    public abstract AttributeType ResultType { get; }

    FromClause JoinAudit(FromClause assetTable, IDictionary map, AliasGenerator generate)
    {
      object pairKey = new Pair<FromClause, string>(assetTable, Calculation);

      object resultTable = map[pairKey];
      // The join is built only when the map holds nothing under this key; later calls return the
      // stored join.
      if(resultTable == null)
        map[pairKey] = resultTable = BuildAuditJoin(assetTable, generate);

      return (FromClause)resultTable;
    }

    JoinClause BuildAuditJoin(FromClause assetTable, AliasGenerator generate)
    {
      // This is a left join, so an asset without a matching audit row still appears and the field
      // reads as null. The alias is built from the token plus "ClosedAudit".
      JoinClause auditTable = assetTable.LeftJoin("Audit", generate.Alias(AssetType.Token + Calculation));
      auditTable.OnFieldsEqual("ID", "ClosedAuditID");

      return auditTable;
    }
  }
	
	public abstract class ClosedDateBase: ClosedAuditBase, ITransformCalculation
	{
		protected string AssetTypeToken;

        protected ClosedDateBase()
            : base("ChangeDateUTC")
        {
        }

		public ITransformer FromDb { get; protected set;}

		public override AttributeType ResultType
		{
			get { return AttributeType.Date; }
		}
	}

	public class ClosedDateUTC : ClosedDateBase {
		public ClosedDateUTC() {
			FromDb = MarkAsUTC.Instance;
		}
	}

    /// <summary>
    /// Calculates the date the asset moved to a closed state
    /// </summary>
	public class ClosedDate : ClosedDateBase
	{
		public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			base.Initialize(meta, assetType, initializer);
			// FromDb is set here rather than in the constructor because it needs
			// meta.CurrentTimeZone, so it stays null until Initialize runs.
			FromDb = new UTCToLocal(meta.CurrentTimeZone);
		}
	}
}
