/*
 * Builds a boolean SQL predicate telling whether the requesting member may update an OKR
 * objective. Initialize resolves the privilege mask and the owner and shared-access attributes
 * once. GetExpression then ORs three tests: the instigator is the owner, the instigator is in the
 * shared-access set, or the instigator's default role has every ManageOKRs privilege bit.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class CanUpdateOkrObjective : IAttributeCalculation {
        protected Expression _requiredPrivileges;
        protected IAttributeDefinition _owner;
        protected IAttributeDefinition _sharedAccessWith;

        public AttributeType ResultType {
            get {
                return AttributeType.Boolean;
            }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            // Typed as Int64 so the AllBitsSet test compares it with the role's privilege mask
            // column as a wide integer.
            _requiredPrivileges = Expression.Literal(meta.Privileges("ManageOKRs").Mask, DbType.Int64);
            _sharedAccessWith = assetType.GetAttributeDefinition("SharedAccessWith");
            _owner = assetType.GetAttributeDefinition("Owner");
        }

        public Expression GetExpression(ICalculationContext ctx) {
            var roleMastersPredicate = new SimpleSelectStatement();
            var memberJoin = roleMastersPredicate.From("Member_Now");
            memberJoin.OnFieldEqual("ID", ctx.Instigator);
            var roleJoin = memberJoin.Join("Role_Now");
            roleJoin.OnFieldsEqual("ID", "DefaultRoleID");
            // All required bits must be set, so a role holding only some of the ManageOKRs bits
            // does not pass.
            roleMastersPredicate.Where(Predicate.AllBitsSet(roleJoin["PrivilegesMask"], _requiredPrivileges));
            var expression =
                Predicate.Equal(ctx.Instigator, ctx.GetExpression(_owner)) |
                Predicate.In(ctx.Instigator, (SubqueryExpression) ctx.GetExpression(_sharedAccessWith)) |
                Predicate.Exists(roleMastersPredicate);

            return expression;
        }
    }
}
