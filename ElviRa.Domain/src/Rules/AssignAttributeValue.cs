/*
 * Copies one attribute's value into another, either during assignment or as a default. The
 * initializer "To=From" names both attributes, while a bare "From" leaves the target unset; a From
 * of "$" means the asset's own ID instead of an attribute.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssignAttributeValue : RuleBase, IDefaultRule
    {
        private IAttributeDefinition AssignTo;
        private IAttributeDefinition AssignFrom;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // Splitting on every '=' means an initializer with two or more '=' gives three or more
            // parts and is rejected below.
            string[] assignment = initializer.Split('=');

            if (assignment.Length == 1)
            {
                AssignFrom = GetAssignFrom(meta, assignment[0]);             
            }
            else if (assignment.Length == 2)
            {
                AssignTo = meta.GetAttributeDefinition(assignment[0]);
                AssignFrom = GetAssignFrom(meta, assignment[1]);
            }
            else
            {
                throw new ArgumentException(initializer, "Initializer");
            }
        }

        private static IAttributeDefinition GetAssignFrom(IMetaModel meta, string token)
        {
            return token == "$" ? null : meta.GetAttributeDefinition(token);
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            // A value already supplied in the change wins; the copy only fills an attribute left
            // unset.
            if (!ctx.HasNewValue(AssignTo))
            {
                ctx.SetNewValue(AssignTo, GetAssignFromExpression(ctx));
            }
        }

        public Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target)
        {
            return GetAssignFromExpression(ctx);
        }

        private Expression GetAssignFromExpression(IRuleContext ctx)
        {
            return AssignFrom == null? ctx.ID : ctx.Final(AssignFrom);
        }
    }
}
