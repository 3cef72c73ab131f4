namespace ElviRa.Domain.Rules
{
    using System.Data;
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     *   rule GrantCannotUpdateOthersGrants based on Grant
          on pre-validation
          where
           Grant.Owner is changed
          do
            validate if not instigator.Role.PrivilegesMask contains PrivilegesMask.ManageSecurity 
              'Grant on the behalf of someone else' 
    */

    public class GrantCannotUpdateOthersGrants : RuleBase, IBusinessRule
     {
         private Expression _requiredprivileges;
         private IAttributeDefinition _grantOwner;

         protected override void InternalInitialize(IMetaModel meta, string initializer) {
             _requiredprivileges = Expression.Literal(meta.Privileges("ManageSecurity").Mask, DbType.Int64);
             _grantOwner = meta.GetAttributeDefinition("Grant.Owner");
         }

         public void Process(IBusinessRuleContext ctx) {
             // The instigator passes only when their default role holds every ManageSecurity bit.
             var selectStatement = new SimpleSelectStatement();
             var memberTable = selectStatement.From("Member_Now");
             memberTable.OnFieldEqual("ID", ctx.ChangedBy);
             var roleTable = memberTable.Join("Role_Now");
             roleTable.OnFieldsEqual("ID", "DefaultRoleID");
             selectStatement.Where(Predicate.AllBitsSet(roleTable["PrivilegesMask"], _requiredprivileges));

             //if original value doesn't match instigator, check instigator privileges
             ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                                 Predicate.NotEqual(ctx.Original(_grantOwner), ctx.ChangedBy),
                                 Predicate.NotExists(selectStatement)
                                 )));
         }
     }
}
