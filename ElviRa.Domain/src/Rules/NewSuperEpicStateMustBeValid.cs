/*
 * After a change, checks that a work item's final state fits its parent's final state. It throws
 * when the parent is a template but the item is not, unless the item is in Transition. It also
 * throws when the parent's state is Closed or higher and is not Template.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    public class NewSuperEpicStateMustBeValid : RuleBase, IBusinessRule {
        private IAttributeDefinition _superState;
        private IAttributeDefinition _workitemState;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _superState = meta.GetAttributeDefinition("Workitem.Super.AssetState");
            _workitemState = meta.GetAttributeDefinition("Workitem.AssetState");
        }

        public void Process(IBusinessRuleContext ctx) {
            Expression newSuperState = ctx.Final(_superState);
            Expression newWorkitemState = ctx.Final(_workitemState);

            Predicate superIsTemplate = newSuperState.EqualTo((byte)AssetState.Template);
            Predicate workitemIsNotTemplate = newWorkitemState.NotEqualTo((byte)AssetState.Template);

            LogicPredicate childIsTemplateAndNotParent = superIsTemplate.And(workitemIsNotTemplate);

            // This predicate alone would also include Template if that value ranks at or above
            // Closed, so the next predicate excludes it explicitly.
            Predicate superNotTemplateOrDeleted = newSuperState >= (byte)AssetState.Closed;
            Predicate superIsNotTemplate = newSuperState.NotEqualTo((byte)AssetState.Template);

            LogicPredicate superTemplateOrDeleted = superNotTemplateOrDeleted.And(superIsNotTemplate);

            // A child in the Transition state (234) is exempt from the template rule but not from the parent-state
            // rule.
            Predicate workitemIsNotDeleted = newWorkitemState.NotEqualTo((byte)WorkitemState.Transition);

            ctx.AddPostvalidation(ConditionalThrow((workitemIsNotDeleted.And(childIsTemplateAndNotParent)).Or(superTemplateOrDeleted)));
        }
    }
}
