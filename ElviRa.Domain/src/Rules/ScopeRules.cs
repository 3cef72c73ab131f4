/*
 * Rules applied when a Scope changes. They forbid deleting the root scope, stop the changing
 * member from adding or removing themselves as a member, and require an active new parent. Two
 * further rules queue stored procedures that set or rebuild effective access lists for the scope.
 * The validation rules hand a predicate to ConditionalThrow as a postvalidation or security check,
 * while the membership rules add a ProcedureStatement, called with the scope ID, as a cascading
 * change. Attribute definitions come from InternalInitialize, which must run before Process.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>Cannot delete the root Scope</summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class ScopeCannotDeleteRootScope : RuleBase, IBusinessRule
	{
		private IAttributeDefinition State;
		private IAttributeDefinition ScopeParent;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			State = meta.GetAttributeDefinition("Scope.AssetState");
			ScopeParent = meta.GetAttributeDefinition("Scope.Parent");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			// The root is recognised by having no parent in its original state. Reparenting a root
			// and deleting it in the same change is therefore still caught.
			ctx.AddPostvalidation(
				ConditionalThrow(
					Predicate.And(
						Predicate.Equal(ctx.Final(State), (byte) AssetState.Deleted),
						Predicate.IsNull(ctx.Original(ScopeParent)))));
		}
	}

    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
    public class ScopeCannotEditSelfMembership : RuleBase, IBusinessRule
    {
        private IAttributeDefinition ScopeMembers;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            ScopeMembers = meta.GetAttributeDefinition("Scope.Members");
        }

        public void Process(IBusinessRuleContext ctx)
        {
		    ListExpression added = ctx.Added(ScopeMembers);
		    ListExpression removed = ctx.Removed(ScopeMembers);
            // Starts as an OR with no terms and gains an In term only for a non-empty added or
            // removed list, so no In predicate over an empty list is emitted. When neither list
            // has items, the OR keeps no terms.
            LogicPredicate noSelfChange = Predicate.Or((IEnumerable<Predicate>)null);
            if (added.Items.Count > 0)
            {
                noSelfChange.Terms.Add(Predicate.In(ctx.ChangedBy, added));
            }
            if (removed.Items.Count > 0)
            {
                noSelfChange.Terms.Add(Predicate.In(ctx.ChangedBy, removed));
            }
            ctx.AddSecurityCheck(ConditionalThrow(noSelfChange));
        }
    }

    /// <summary>Sets the default membership for this scope</summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
	public class ScopeDefaultMembership : RuleBase, IBusinessRule
    {
		public void Process(IBusinessRuleContext ctx)
		{
            // Calls Security_SetDefaultEffectiveACL with the scope's ID as its single parameter,
            // queued as a cascading change.
            var security = new ProcedureStatement("Security_SetDefaultEffectiveACL");
            security.Parameter(ctx.ID);
            ctx.AddCascadingChange(security);
		}
	}

    /// <summary>Scope's new parent must be active.</summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
    public class ScopeNewParentMustBeActive : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _parentassetstate;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _parentassetstate = meta.GetAttributeDefinition("Scope.Parent.AssetState");
        }

		public void Process(IBusinessRuleContext ctx)
        {
            // Fails when the parent's final AssetState is numerically at or above Closed, so every
            // state ranked there counts as inactive.
            Predicate parentIsClosed = Predicate.GreaterOrEqual(ctx.Final(_parentassetstate), (byte)AssetState.Closed);
            ctx.AddPostvalidation(ConditionalThrow(parentIsClosed));
        }
    }

    /// <summary>Scope Membership Recalculation</summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
    public class ScopeRecalculateMembership : RuleBase, IBusinessRule
	{
		public void Process(IBusinessRuleContext ctx)
		{
			var security = new ProcedureStatement("Security_RebuildScopeEffectiveACL");
			security.Parameter(ctx.ID);
            ctx.AddCascadingChange(security);
		}
	}
}
