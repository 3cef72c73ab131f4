/*
 * Rule context that can also set an attribute's new value from an expression.
 */
using ElviRa.Relational;

namespace ElviRa.Meta
{
    public interface IAssignmentRuleContext : IBusinessRuleContext
    {
        void SetNewValue(IAttributeDefinition attribdef, Expression expr);
    }
}
