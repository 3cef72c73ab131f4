/*
 * A post-validation that fails unless the workitem has no parent, or its parent's scope is a
 * current ancestor of the workitem's scope in ScopeParentHierarchy. All values are final, so a
 * change to scope or parent is checked together with the other.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class WorkitemValidateScopeMoveCoherency : RuleBase {
		private IAttributeDefinition WorkitemScope;
		private IAttributeDefinition WorkitemParent;
		private IAttributeDefinition WorkitemParentScope;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			WorkitemScope = meta.GetAttributeDefinition("Workitem.Scope");
			WorkitemParent = meta.GetAttributeDefinition("Workitem.Parent");
			WorkitemParentScope = meta.GetAttributeDefinition("Workitem.Parent.Scope");
		}

		public void Process(IBusinessRuleContext ctx) {
			SimpleSelectStatement s = new SimpleSelectStatement();
			FromClause sh = s.From("ScopeParentHierarchy");
			sh.OnFieldEqual("AncestorID", ctx.Final(WorkitemParentScope));
			sh.OnFieldEqual("DescendantID", ctx.Final(WorkitemScope));
			// A null AuditEnd restricts the match to current hierarchy rows.
			sh.OnFieldIsNull("AuditEnd");
			Predicate noParent = Predicate.IsNull(ctx.Final(WorkitemParent));
			// NotOr is true only when there is a parent and no matching hierarchy row, which is
			// the case where the throw fires.
			ctx.AddPostvalidation(ConditionalThrow(Predicate.NotOr(noParent, Predicate.Exists(s))));
		}
	}
}
