/*
 * Rejects a grant whose final owner is not the person making the change, unless that person's
 * default role carries every ManageSecurity bit. The privilege check is a NOT EXISTS subquery over
 * Member_Now joined to Role_Now. It is combined with the owner comparison inside a conditional
 * throw that is registered as a prevalidation.
 */
namespace ElviRa.Domain.Rules
{
    using System.Data;
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     *   rule GrantCannotInsertOthersGrants based on Grant
          on pre-evaluation
          where
           Grant.Owner.ID <> this
          do
            validate if not instigator.Role.PrivilegesMask contains Privileges.ManageSecurity 
              'Grant on the behalf of someone else'  
     */
    public class GrantCannotInsertOthersGrants : RuleBase, IBusinessRule
    {
        private Expression _requiredprivileges;
        private IAttributeDefinition _grantOwner;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _requiredprivileges = Expression.Literal(meta.Privileges("ManageSecurity").Mask, DbType.Int64);
            _grantOwner = meta.GetAttributeDefinition("Grant.Owner");
        }

        public void Process(IBusinessRuleContext ctx) {
            var selectStatement = new SimpleSelectStatement();
            var memberTable = selectStatement.From("Member_Now");
            memberTable.OnFieldEqual("ID", ctx.ChangedBy);
            var roleTable = memberTable.Join("Role_Now");
            roleTable.OnFieldsEqual("ID", "DefaultRoleID");
            // Partial overlap with the required mask does not count; all of its bits must be
            // present.
            selectStatement.Where(Predicate.AllBitsSet(roleTable["PrivilegesMask"], _requiredprivileges));
        
            // Either condition alone lets the change pass: being the final owner, or holding
            // ManageSecurity. Because the final owner is compared, both new grants and owner
            // reassignments are checked.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                                Predicate.NotEqual(ctx.Final(_grantOwner), ctx.ChangedBy),
                                Predicate.NotExists(selectStatement)
                                )));
        }
    }
}
