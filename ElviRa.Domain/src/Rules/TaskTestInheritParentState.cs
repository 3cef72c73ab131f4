/*
 * Assignment rule that copies the parent workitem's final AssetState onto the workitem, so a child
 * takes its parent's state whenever the rule runs. Both attribute paths are resolved in
 * InternalInitialize and must be set before Process builds the assignment.
 */
using System.Diagnostics.CodeAnalysis;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>Inherit the Parent State when a Test is created or the parent is changed.</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class TaskTestInheritParentState : RuleBase, IAssignmentRule
    {
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _parentassetstate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _assetstate = meta.GetAttributeDefinition("Workitem.AssetState");
            _parentassetstate = meta.GetAttributeDefinition("Workitem.Parent.AssetState");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            ctx.SetNewValue(_assetstate, ctx.Final(_parentassetstate));
        }
    }
}
