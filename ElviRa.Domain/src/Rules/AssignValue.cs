/*
 * Assigns a fixed literal, given in the initializer, to an attribute during assignment or as a
 * default value; the text is coerced to the target attribute's type each time it is used.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class AssignValue : RuleBase, IDefaultRule
    {
        private IAttributeDefinition AssignTo;
        private string Value;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // The split limit of two keeps any later '=' inside the value: "Name=a=b" assigns
            // "a=b" to Name.
            string[] assignment = initializer.Split(new[] { '=' }, 2);

            if (assignment.Length == 1)
            {
                Value = assignment[0];
            }
            else if (assignment.Length == 2)
            {
                AssignTo = meta.GetAttributeDefinition(assignment[0]);
                Value = assignment[1];
            }
            else
            {
                throw new ArgumentException(initializer, "Initializer");
            }
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            if (!ctx.HasNewValue(AssignTo))
            {
                ctx.SetNewValue(AssignTo, GetValueExpression(AssignTo));
            }
        }

        /// <summary>
        /// Coerces against the target passed in rather than AssignTo, so the value is typed for
        /// whichever attribute asks for a default.
        /// </summary>
        public Expression DefaultValue(IDefaultRuleContext ctx, IAttributeDefinition target)
        {
            return GetValueExpression(target);
        }

        private Expression GetValueExpression(IAttributeDefinition target)
        {
            return Expression.Infer(target.Coerce(Value));
        }
    }
}
