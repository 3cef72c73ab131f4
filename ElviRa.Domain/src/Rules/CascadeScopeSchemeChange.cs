using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	/// <summary>
	/// Cascade changes to scopes having their scheme changed. This is reasonable as you can only make the change when scope at top of hierarchy being resides in the same scheme.
	/// </summary>
	public class CascadeScopeSchemeChange : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private IAttributeDefinition _scopeSchemeDefinition;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_scopeSchemeDefinition = meta.GetAttributeDefinition("Scope.Scheme");
		}

		/// <summary>
		/// When a scope's scheme changes, descendant scopes that still share the old scheme get the
		/// new one.
		/// </summary>
		public void Process(IBusinessRuleContext ctx)
		{
            var update = ctx.UpdateStatementWithHistoryTracking("Scope_Now");
            FromClause upd = update.UpdateTable;

			// build a subquery that finds all the scopes being moved
			var scopes = new SimpleSelectStatement();
			FromClause scopesScope = scopes.From("ScopeParentHierarchy");
			scopes.Select(scopesScope["DescendantID"]);
            // Distance above zero leaves out the scope itself, which is already being changed
            // directly.
            scopesScope.OnFieldEqual("AncestorID", ctx.ID);
			scopesScope.On(scopesScope["Distance"] > Expression.Zero());
			// Only hierarchy rows without an AuditEnd are current, so past parentage is not
			// followed.
			scopesScope.OnFieldIsNull("AuditEnd");

			SubqueryExpression subscopes = Expression.Subquery(scopes);
            Predicate pred = Predicate.In(upd["ID"], subscopes);

			// Update the scope scheme and begin date
			var newScheme = ctx.Final(_scopeSchemeDefinition);
			update.Update("SchemeID", newScheme);
            update.Update("AuditBegin", ctx.Audit);
			update.Where(pred);

			// only update descendants that are still on the original scheme
			Predicate whereSchemeOld = Predicate.Equal(upd["SchemeID"], ctx.Original(_scopeSchemeDefinition));
			// Descendants already given a different scheme are left alone.
			update.Where(whereSchemeOld);

			// don't cascade if the schemes are the same, we don't need to
            Predicate changeSchemeCheck = Predicate.NotEqual(newScheme, ctx.Original(_scopeSchemeDefinition));
            // Wrapped in an if so nothing is written, and no history row is created, when the
            // scheme is unchanged.
            ctx.AddCascadingChange(new IfStatement(changeSchemeCheck, update));
		}
	}
}
