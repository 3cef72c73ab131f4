/*
 * Prevalidation that fails when an Access row already exists whose By value equals the final By
 * value of the asset being saved.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class DuplicateActivity : RuleBase, IBusinessRule
    {
        IAssetType AccessType;
        IAttributeDefinition AccessBy;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            AccessType = meta.GetAssetType("Access");
            AccessBy = meta.GetAttributeDefinition("Access.By");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // The subquery selects from the Access asset table filtered on By. Wrapping it in
            // Exists turns any matching row into a violation.
            SimpleSelectStatement instance = new SimpleSelectStatement();
            FromClause main = ctx.EnlistAssetTable(AccessType, instance, null);
            ctx.SetCondition(AccessBy, true, ctx.Final(AccessBy), instance, main);

            Predicate condition = Predicate.Exists(instance);
            ctx.AddPrevalidation(ConditionalThrow(condition));
        }
    }
}
