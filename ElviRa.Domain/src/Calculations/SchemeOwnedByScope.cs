/*
 * Finds the scope that owns a scheme: a scope using the scheme whose parent is missing or uses a
 * different scheme.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class SchemeOwnedByScope : IAttributeCalculation, IRelationCalculation {
        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {}

        public AttributeType ResultType {
            get { return AttributeType.Relation; }
        }

        public string RelatedAssetToken {
            get { return "Scope"; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            var join = ctx.Table;
            // The inner join keeps only schemes some scope uses; each using scope becomes a
            // candidate row.
            var sJoin = join.Unwrapped.InnerJoin("Scope_Now", ctx.Generate.Alias("SchemeScope"));
            sJoin.OnFieldEqual("SchemeID", join.Key);
            var pJoin = sJoin.LeftJoin("Scope_Now", ctx.Generate.Alias("SchemeScopeParent"));
            pJoin.OnFieldsEqual("ID", "ParentID");

            // Added to the outer select, so it narrows rows; the left join makes a missing parent
            // show as a null SchemeID.
            ctx.Select.Where(pJoin["SchemeID"].IsNull().Or(pJoin["SchemeID"].NotEqualTo(sJoin["SchemeID"])));

            return sJoin["ID"];
        }
    }
}
