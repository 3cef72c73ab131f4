/*
 * Blocks a change to a private application when the person making it owns the application neither
 * before nor after the change and lacks the ManageSecurity privilege. InternalInitialize resolves
 * the privilege mask and two attribute definitions once. Process then builds a subquery that looks
 * for the instigator's default role with every required bit set, and registers a conditional throw
 * as a prevalidation.
 */
namespace ElviRa.Domain.Rules
{
    using System.Data;
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     * rule ApplicationCannotUpdatePrivateUnownedApplication based on Application
        on pre-evaluation
        where
          Application.IsPublic = 0 and
          (Application.Owner.ID <> this or Application.Owner is changed) and
          Application.Name is changed
        do
          validate if not instigator.Role.PrivilegesMask contains Privileges.ManageSecurity 
            'Private application on the behalf of someone else'  
     */
    public class ApplicationCannotUpdatePrivateUnownedApplication : RuleBase, IBusinessRule
    {
        private Expression _requiredprivileges;
        private IAttributeDefinition _applicationOwner;
        private IAttributeDefinition _isPublic;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            // Typed as Int64 so that the bit test in Process compares the role mask against a
            // 64-bit literal.
            _requiredprivileges = Expression.Literal(meta.Privileges("ManageSecurity").Mask, DbType.Int64);
            _applicationOwner = meta.GetAttributeDefinition("Application.Owner");
            _isPublic = meta.GetAttributeDefinition("Application.IsPublic");
        }

        public void Process(IBusinessRuleContext ctx) {
            var selectStatement = new SimpleSelectStatement();
            var memberTable = selectStatement.From("Member_Now");
            // Ties the member row to the instigator, and the join below follows that member's
            // DefaultRoleID to its role.
            memberTable.OnFieldEqual("ID", ctx.ChangedBy);
            var roleTable = memberTable.Join("Role_Now");
            roleTable.OnFieldsEqual("ID", "DefaultRoleID");
            // A row qualifies only when every required bit is set in the mask. For example, mask
            // 0110 against required 0100 matches, but mask 0010 does not.
            selectStatement.Where(Predicate.AllBitsSet(roleTable["PrivilegesMask"], _requiredprivileges));

            // Throws only when all three hold: the final IsPublic is false, the instigator differs
            // from the original owner or the final owner, and the privilege subquery finds no row.
            // Checking both owner versions rejects handing away one's own private application as
            // well as editing or claiming another's.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                                Predicate.Equal(ctx.Final(_isPublic), false),
                                Predicate.Or(Predicate.NotEqual(ctx.Original(_applicationOwner), ctx.ChangedBy),
                                Predicate.NotEqual(ctx.Final(_applicationOwner), ctx.ChangedBy)),
                                Predicate.NotExists(selectStatement)
                                )));
        }
    }
}
