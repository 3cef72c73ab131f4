/*
 * Builds SQL predicates that decide whether the instigator may run a named operation on rows of an
 * asset type. Initialize stores the operation name given as the initializer, together with its
 * literal. The privileges check tests the instigator's role privilege mask against the operation's
 * needed mask with an all-bits-set test; the rights variant adds the same test against the
 * effective ACL's rights mask. When the asset type has no subtypes the needed mask is read from
 * the meta model at build time, and a zero mask becomes a plain true. Otherwise the mask comes per
 * row from a left join to Operation_Now. The attribute definition picks the rights variant only
 * when the type has a security scope relation.
 */
using System;
using ElviRa.Utility;
using ElviRa.Relational;

namespace ElviRa.Meta {
    internal abstract class ExecuteCheckBase:SecurityCalculation {

        protected string _opname;
        protected Expression _opnameexpr;
        /// <summary>
        /// Validity calculation that is ANDed with the security tests in GetExpression.
        /// </summary>
        protected readonly IAttributeCalculation _isvalidcalculation;

        protected ExecuteCheckBase(IAttributeCalculation isvalidcalculation) {
            _isvalidcalculation=isvalidcalculation;
        }

        public override void Initialize(IMetaModel meta, IAssetType assetType,string initializer) {
            base.Initialize(meta,assetType,initializer);
            _opname=initializer;
            _opnameexpr=Expression.Literal(initializer,System.Data.DbType.AnsiStringFixedLength);
        }

        /// <summary>
        /// The join is cached in the context map under the asset table and operation name, so the
        /// privileges and rights lookups for one table share it. It matches AssetTypeName to each
        /// row's AssetType, so every row sees the operation of its own type. With no match the
        /// columns are null, and callers turn them into zero.
        /// </summary>
        protected JoinClause JoinOperator(ICalculationContext ctx) {
            FromClause table=ctx.EnlistAssetTable(_assettype);
            object key=new Pair(table,"Operator"+_opname);
            JoinClause join=ctx.Map[key] as JoinClause;
            if (join==null) {
                join=table.LeftJoin("Operation_Now",ctx.Generate.Alias("Operator"));
                join.OnFieldsEqual("AssetTypeName","AssetType");
                join.OnFieldEqual("Name",_opnameexpr);
                ctx.Map.Add(key,join);
            }
            return join;
        }

        protected Predicate CheckPrivileges(ICalculationContext ctx) {
            // need is the mask known at build time, or null when it must be read per row. A null
            // need is not equal to 0, so it falls through to the joined value. For example, a
            // known mask of 6 yields AllBitsSet(gotten, 6), while 0 adds no joins at all.
            long? need=GetKnownNeededPrivileges();
            if (need==0) {
                return Predicate.True();
            } else {
                Expression needexpr=need!=null ? (Expression)need.Value : GetNeededPrivileges(ctx);
                Expression gottenexpr=GetInstigatorPrivileges(ctx);
                return Predicate.AllBitsSet(gottenexpr,needexpr);
            }
        }

        private long? GetKnownNeededPrivileges() {
            // Without subtypes the operation is the same for every row, so its mask is read once
            // here; with subtypes, null defers to the per-row join.
            if (!_assettype.HasTypes) {
                return _assettype.GetOperation(_opname).ExecutePrivileges.Mask;
            } else {
                return null;
            }
        }

        private Expression GetNeededPrivileges(ICalculationContext ctx) {
            JoinClause op=JoinOperator(ctx);
            return Expression.IfNull(op["ExecutePrivileges"],Expression.Zero());
        }

        /// <summary>
        /// A missing role row gives a null mask, which is treated as zero, so the instigator counts
        /// as holding no privileges.
        /// </summary>
        private Expression GetInstigatorPrivileges(ICalculationContext ctx) {
            JoinClause roles=JoinRole(ctx.Instigator,ctx.Select,ctx.Map,ctx.Generate);
            return Expression.IfNull(roles["PrivilegesMask"],Expression.Zero());
        }
    }

    internal class ExecutePrivilegesCheck:ExecuteCheckBase {

        public ExecutePrivilegesCheck(IAttributeCalculation isvalidcalculation)
            :base(isvalidcalculation) {
        }

        /// <summary>
        /// Not cached, so each call builds the validity and privilege predicates again.
        /// </summary>
        public override Expression GetExpression(ICalculationContext ctx) {
            Predicate valid=(Predicate)_isvalidcalculation.GetExpression(ctx);
            Predicate privileges=CheckPrivileges(ctx);
            return Predicate.And(valid,privileges);
        }
    }

    internal class ExecuteRightsAndPrivilegesCheck:ExecuteCheckBase {

        public ExecuteRightsAndPrivilegesCheck(IAttributeCalculation isvalidcalculation)
            :base(isvalidcalculation) {
        }

        /// <summary>
        /// The predicate is cached per select statement and check instance, so asking for this
        /// attribute twice in one select reuses one predicate and its joins.
        /// </summary>
        public override Expression GetExpression(ICalculationContext ctx) {
            object key=new Pair(ctx.Select,this);
            Predicate predicate=(Predicate)ctx.Map[key];
            if (predicate==null) {
                Predicate valid=(Predicate)_isvalidcalculation.GetExpression(ctx);
                Predicate privileges=CheckPrivileges(ctx);
                Predicate rights=CheckRights(ctx);
                predicate=Predicate.And(valid,privileges,rights);
                ctx.Map.Add(key,predicate);
            }
            return predicate;
        }

        /// <summary>
        /// Mirrors CheckPrivileges, with the rights masks of the operation and of the instigator's
        /// effective ACL.
        /// </summary>
        private Predicate CheckRights(ICalculationContext ctx) {
            long? need=GetKnownNeededRights();
            if (need==0) {
                return Predicate.True();
            } else {
                Expression needexpr=need!=null ? (Expression)need.Value : GetNeededRights(ctx);
                Expression gottenexpr=GetInstigatorRights(ctx);
                return Predicate.AllBitsSet(gottenexpr,needexpr);
            }
        }

        private long? GetKnownNeededRights() {
            if (!_assettype.HasTypes) {
                return _assettype.GetOperation(_opname).ExecuteRights.Mask;
            }
            return null;
        }

        private Expression GetNeededRights(ICalculationContext ctx) {
            JoinClause op=JoinOperator(ctx);
            return Expression.IfNull(op["ExecuteRights"],Expression.Zero());
        }

        /// <summary>
        /// With no ACL row the rights mask is treated as zero.
        /// </summary>
        private Expression GetInstigatorRights(ICalculationContext ctx) {
            FromClause acl=ctx.GetEffectiveACL(_assettype);
            return Expression.IfNull(acl["RightsMask"],Expression.Zero());
        }
    }

    internal class ExecuteSecurityCheckAttributeDefinition:SyntheticAttributeDefinition {

        /// <summary>
        /// Wraps the validity calculation and initializes it with the operation name as the
        /// initializer; meta is passed as null.
        /// </summary>
        private static IAttributeCalculation CheckCalculation(AssetType assettype,string opname,IAttributeCalculation isvalidcalculation) {
            
            IAttributeCalculation calculation=assettype.SecurityScopeRelation!=null ?
                new ExecuteRightsAndPrivilegesCheck(isvalidcalculation) :
                new ExecutePrivilegesCheck(isvalidcalculation);
            calculation.Initialize(null,assettype,opname);
            return calculation;
        }

        private readonly string _opname;

        public ExecuteSecurityCheckAttributeDefinition(string name,AssetType assettype,
                string opname,IAttributeCalculation isvalidcalculation,
                bool isbasic)
            :base(name,assettype,CheckCalculation(assettype,opname,isvalidcalculation),isbasic) {
            
            _opname=opname;
        }

        public ExecuteSecurityCheckAttributeDefinition(AssetType assettype,ExecuteSecurityCheckAttributeDefinition basedef)
            :base(assettype,basedef) {
            _opname=basedef._opname;
        }

        /// <summary>
        /// A replacement validity calculation is wrapped again, so the security checks stay in
        /// place after the override.
        /// </summary>
        public override void OverrideCalculation(IAttributeCalculation calculation,AttributeDefinition newbase) {
            base.OverrideCalculation(CheckCalculation(AssetType,_opname,calculation),newbase);
        }

        /// <summary>
        /// The selected attribute receives the row's AssetType column along with the operation name
        /// and Meta.
        /// </summary>
        protected override SelectedAttribute GetSelectedAttribute(AssetJoin join,AttributeDefinition originator,SelectColumn selectcolumn) {

            return new ExecuteCheckSelectedAttribute(originator,selectcolumn,
                join.EnlistColumn(join.MainTable["AssetType"]),
                _opname,
                Meta
            );
        }
    }
}
