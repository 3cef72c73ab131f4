/*
 * Rejects a public application whose final owner lacks any ManageConfig bit in their default role.
 * Process builds a subquery over the owner's member row and role and throws as a prevalidation
 * when the application is public and that subquery finds nothing.
 */
namespace ElviRa.Domain.Rules
{
    using System.Data;
    using ElviRa.Meta;
    using ElviRa.Relational;

    /**
     *   rule PublicApplicationMustBeOwnedByAdmin based on Application
          on pre-evaluation
          where
            Application.IsPublic = 1
          do
            validate if exists member of Member where
                          Member.ID = this and
                          Member.Role.PrivilegesMask contains Privileges.ManageConfig
              'Public applications are owned by Application administrators' 
     */
    public class PublicApplicationMustBeOwnedByAdmin : RuleBase, IBusinessRule
    {
        private Expression _requiredprivileges;
        private IAttributeDefinition _applicationOwner;
        private IAttributeDefinition _isPublic;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _requiredprivileges = Expression.Literal(meta.Privileges("ManageConfig").Mask, DbType.Int64);
            _applicationOwner = meta.GetAttributeDefinition("Application.Owner");
            _isPublic = meta.GetAttributeDefinition("Application.IsPublic");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var selectStatement = new SimpleSelectStatement();
            var memberTable = selectStatement.From("Member_Now");
            // Looks up the final owner, not the instigator, so the privileges of the person making
            // the change do not matter here.
            memberTable.OnFieldEqual("ID", ctx.Final(_applicationOwner));
            var roleTable = memberTable.Join("Role_Now");
            roleTable.OnFieldsEqual("ID", "DefaultRoleID");
            // Qualifies only when every ManageConfig bit is present in the role mask.
            selectStatement.Where(Predicate.AllBitsSet(roleTable["PrivilegesMask"], _requiredprivileges));

            // Private applications pass whatever their owner. For example, setting IsPublic to
            // true while the owner lacks ManageConfig throws, even when an administrator makes the
            // change.
            ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                                Predicate.Equal(ctx.Final(_isPublic), true),
                                Predicate.NotExists(selectStatement)
                                )));
        }
    }
}
