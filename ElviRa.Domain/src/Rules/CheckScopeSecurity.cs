/*
 * Rejects changes to a multi-valued relation when the changer lacks the configured rights on any
 * added or removed scope. The initializer names the attribute and the rights separated by a pipe;
 * Process then adds up to two prevalidations, each counting EffectiveACL rows for the changer.
 */
using ElviRa.Relational;
using ElviRa.Meta;

namespace ElviRa.Domain.Rules
{
	/// <summary>
	/// Ensures changing the value of single or multi mult associations only contain items which are accessible to the changer.
	/// </summary>
	public class CheckScopeSecurity : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private IAttributeDefinition _attribdef;
		private Expression _needrights;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			// For an initializer of the form "A|B", parts[0] is the attribute definition token and
			// parts[1] the rights name; with no pipe, parts[1] throws IndexOutOfRangeException.
			string[] parts = initializer.Split('|');
			_attribdef = meta.GetAttributeDefinition(parts[0]);
			_needrights = Expression.Literal(meta.Rights(parts[1]).Mask, System.Data.DbType.Int64);
		}

        public void Process(IBusinessRuleContext ctx)
        {
            var added = ctx.Added(_attribdef);
            var removed = ctx.Removed(_attribdef);

            if (added != null && added.Items.Count > 0)
            {
                var addCount = new SimpleSelectStatement();
                addCount.Select(Expression.Count());
                FromClause acl = addCount.From("EffectiveACL", "AddedMultiMultiEffectiveACL");
                acl.OnFieldEqual("MemberID", ctx.ChangedBy);
                acl.On(Predicate.In(acl["ScopeID"], added));
                acl.On(Predicate.AllBitsSet(acl["RightsMask"], _needrights));
                // The count must equal the number of added items: with 3 scopes added but only 2
                // granting every needed bit, 2 differs from 3 and the check throws.
                Predicate pred = Predicate.NotEqual(Expression.Subquery(addCount), added.Items.Count);
                ctx.AddPrevalidation(ConditionalThrow(pred));
            }

            if (removed != null && removed.Items.Count > 0)
            {
                var removeCount = new SimpleSelectStatement();
                removeCount.Select(Expression.Count());
                FromClause acl = removeCount.From("EffectiveACL", "RemovedMultiMultiEffectiveACL");
                acl.OnFieldEqual("MemberID", ctx.ChangedBy);
                acl.On(Predicate.In(acl["ScopeID"], removed));
                acl.On(Predicate.AllBitsSet(acl["RightsMask"], _needrights));
                Predicate pred = Predicate.NotEqual(Expression.Subquery(removeCount), removed.Items.Count);
                ctx.AddPrevalidation(ConditionalThrow(pred));
            }
        }
	}
}
