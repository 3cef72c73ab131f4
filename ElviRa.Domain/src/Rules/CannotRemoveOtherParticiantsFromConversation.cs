using ElviRa.Meta;
using ElviRa.Relational;
using System;

namespace ElviRa.Domain.Rules
{
	/// <summary>
	/// Lets a changer remove only themselves from a conversation's participants.
	/// </summary>
	public class CannotRemoveOtherParticiantsFromConversation : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private IAttributeDefinition _participants;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
            _participants = meta.GetAttributeDefinition("Conversation.Participants");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			ListExpression list = ctx.Removed(_participants);
			// With nothing removed there is nothing to check, and no query is queued.
			if (list.Items.Count == 0)
				return;

			Vector vTable = new Vector(list);

			// create a query using the relation expressions which
			// looks for relations being removed, which are not the person currently making the change.
			var query = new SimpleSelectStatement();
            FromClause from = query.From(vTable, ctx.Generate.Alias("removed_" + _participants.Token));
			FromClause.Field vectorFld = from[vTable.FieldName];

			// Null entries in the removed list are ignored so they cannot trigger the throw.
			query.Where(Predicate.IsNotNull(vectorFld));
			// Any removed participant other than the changer makes the exists test true and
			// throws.
			query.WhereNotEqual(vectorFld, ctx.ChangedBy);
            ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(query)));
		}
	}
}
