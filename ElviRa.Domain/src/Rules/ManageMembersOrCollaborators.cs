/*
 * Rejects a member change by someone whose default role lacks any ManageMembers bit, when that
 * person is a collaborator or the member's final IsCollaborator is false. The instigator's
 * privilege mask and collaborator flag are read into two batch variables. GetSharedVariable and
 * InitializeInstigatorVariables key these, and the select that fills them, in ctx.Map by rule
 * Name, so each is created once per context and reused across Process calls. Process fetches the
 * variables, queues their assignment, then adds the check that reads them.
 */
namespace ElviRa.Domain.Rules
{
    using System.Collections.Generic;
    using System.Data;
    using ElviRa.Meta;
    using ElviRa.Relational;

    /***
     * rule ManageMembersOrCollaborators based on Member:
       on pre-evaluation
       where 
         Member.IsCollaborator != this and
         instigator.Role.PrivilegesMask does not contain
           Privileges.ManageMembers or instigator.IsCollaborator = true
       do 
         validate $ForbiddenChange
     */
    public class ManageMembersOrCollaborators : RuleBase, IBusinessRule
     {
         private Expression _requiredprivileges;
         private IAttributeDefinition _isCollaborator;

         protected override void InternalInitialize(IMetaModel meta, string initializer) {
             _requiredprivileges = Expression.Literal(meta.Privileges("ManageMembers").Mask, DbType.Int64);
             _isCollaborator = meta.GetAttributeDefinition("Member.IsCollaborator");
         }

         public void Process(IBusinessRuleContext ctx) {
             //instigator
             var instigatorPrivileges = GetSharedVariable(ctx, 
                 "InstigatorPrivilegesMask", DbType.Int64);
             var instigatorIsCollaborator = GetSharedVariable(ctx,
                 "InstigatorIsCollaborator", DbType.Boolean);
             // Runs after both variables exist, so the assignment select writes to the same
             // instances that the check reads.
             InitializeInstigatorVariables(ctx, instigatorPrivileges, instigatorIsCollaborator);

             //final
             ctx.AddPrevalidation(ConditionalThrow(Predicate.And(
                 Predicate.AnyBitsClear(instigatorPrivileges, _requiredprivileges),
                 Predicate.Or(
                    Predicate.OfExpression(instigatorIsCollaborator),
                    Predicate.NotExpression(ctx.Final(_isCollaborator))
                 ))));
         }
         /// <summary>
         /// Queues one select that fills both variables from the instigator's member row and
         /// default role. A marker in ctx.Map stops the select from being queued a second time.
         /// </summary>
         private void InitializeInstigatorVariables(IBusinessRuleContext ctx,
                                         Variable privileges, Variable isCollaborator) {
             // The key pairs the rule Name with a fixed tag, so the marker is specific to this
             // rule.
             var key = new Pair<string, string>(Name, "instigatorVariables");
             if (ctx.Map.Contains(key)) {
                 return;
             }
             var selectFrom = new SimpleSelectStatement();
             var memberFco = selectFrom.From("Member_Now");
             memberFco.OnFieldEqual("ID", ctx.ChangedBy);
             var roleFco = memberFco.Join("Role_Now");
             roleFco.OnFieldsEqual("ID", "DefaultRoleID");
                
             selectFrom.Assign(privileges, roleFco["PrivilegesMask"]);
             selectFrom.Assign(isCollaborator, memberFco["IsCollaborator"]);
             ctx.AddNewValueAssignment(selectFrom);

             // The value stays null; only the key's presence matters to the Contains check above.
             ctx.Map[key] = null;
         }

         /// <summary>
         /// Returns the batch variable for this name, creating it and caching it in ctx.Map on
         /// first use. For example, a second Process call with the same context gets the same
         /// Variable back instead of declaring a new one.
         /// </summary>
         private Variable GetSharedVariable(IBusinessRuleContext ctx, string name, DbType type) {
             var key = new Pair<string, string>(Name, name);
             if (ctx.Map.Contains(key)) {
                 return (Variable) ctx.Map[key];
             }

             var candidate = ctx.Batch.Variable(name, type);
             ctx.Map[key] = candidate;

             return candidate;
         }
     }
}
