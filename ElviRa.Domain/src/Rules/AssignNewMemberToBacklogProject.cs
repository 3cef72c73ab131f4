/*
 * For the member given by ctx.ID, queues an insert of an owner ACL row that links the member, with
 * its final default role, to each scope whose ParentID is zero, then queues a call to
 * Security_GenerateEffectiveACL with 0 and the member ID.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssignNewMemberToBacklogProject:RuleBase
    {
        private IAttributeDefinition _memberDefaultRole;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _memberDefaultRole = meta.GetAttributeDefinition("Member.DefaultRole");
        }


        public void Process(IBusinessRuleContext ctx)
        {
            var s = new InsertStatement("ScopeMemberACL");
            var backlog = s.From("Scope_Now", ctx.Generate.Alias("Scope"));
            backlog.OnFieldEqual("ParentID", Expression.Zero());
            s.Insert("ScopeID", backlog["ID"]);
            s.Insert("MemberID", ctx.ID);
            s.Insert("RoleID", ctx.Final(_memberDefaultRole));
            s.Insert("Owner", Expression.One());

            var exists = new SimpleSelectStatement("ScopeMemberACL");
            exists.WhereEqual(exists["ScopeID"], backlog["ID"]);
            exists.WhereEqual(exists["MemberID"], ctx.ID);
            // The NotExists guard keeps the insert from adding a second row for a scope and member
            // pair that already has one.
            s.Where(Predicate.NotExists(exists));            

            ctx.AddCascadingChange(s);

            var callprc = new ProcedureStatement("Security_GenerateEffectiveACL");
            callprc.Parameter(0);
            callprc.Parameter(ctx.ID);

            ctx.AddCascadingChange(callprc);
        }
    }
}
