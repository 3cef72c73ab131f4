/*
 * Base for boolean security calculations. Subclasses supply the expression, Initialize records the
 * asset type, and helpers join the instigating member and that member's default role into a
 * select. Both joins are cached in the shared map under a (select or instigator table, label)
 * pair, so repeated calls on one statement reuse one join and one alias.
 */
using System.Collections;
using ElviRa.Relational;

namespace ElviRa.Meta {
    internal abstract class SecurityCalculation : IAttributeCalculation {
        protected AssetType _assettype;

        public abstract Expression GetExpression(ICalculationContext ctx);

        public AttributeType ResultType { get { return AttributeType.Boolean; } }

        public virtual void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assettype = (AssetType)assetType;
        }


        /// <summary>
        /// The instigator table must exist before its role can be joined, so it is resolved or
        /// created first.
        /// </summary>
        protected static JoinClause JoinRole(Expression instigator, SelectStatement select, IDictionary map, AliasGenerator generate) {
            var instigatortable = select.GetInstigatorTable(instigator, map, generate);
            return GetInstigatorRoleTable(instigatortable, map, generate);
        }

        /// <summary>
        /// A left join on ID and DefaultRoleID keeps the instigator row when no role matches,
        /// leaving the role columns null.
        /// </summary>
        static JoinClause GetInstigatorRoleTable(FromClause instigatortable, IDictionary map, AliasGenerator generate) {
            var key = new Pair(instigatortable, "InstigatorRole");
            var role = (JoinClause)map[key];
            if (role == null) {
                role = instigatortable.LeftJoin("Role_Now", generate.Alias("InstigatorRole"));
                role.OnFieldsEqual("ID", "DefaultRoleID");
                map.Add(key, role);
            }

            return role;
        }

    }

    static class SelectExtensions {
        /// <summary>
        /// Adds Member_Now filtered to the instigator's ID once per select and returns the cached
        /// table on later calls.
        /// </summary>
        public static FromClause GetInstigatorTable(this SelectStatement select, Expression instigator, IDictionary map, AliasGenerator generate) {
            var key = new Pair(select, "Instigator");
            var instigatortable = (FromClause)map[key];
            if (instigatortable == null) {
                instigatortable = select.PreJoin("Member_Now", generate.Alias("Instigator"));
                instigatortable.OnFieldEqual("ID", instigator);
                map.Add(key, instigatortable);
            }

            return instigatortable;
        }
    }
}
