using System;
using ElviRa.Relational;
using ElviRa.Meta;

namespace ElviRa.Domain.Rules
{
	/// <summary>
	/// Ensures that assets cannot be scoped to the root succession instance scope.
	/// </summary>
	public class CannotAssignToRootScope : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		/// <summary>
		/// A final Scope value of 0 is rejected, so an asset can never end up assigned to scope 0.
		/// </summary>
		public void Process(IBusinessRuleContext ctx)
		{
            var attrdef = ctx.MainAssetType.GetAttributeDefinition("Scope");
			Predicate pred = Predicate.Equal(ctx.Final(attrdef), 0);
			ctx.AddPrevalidation(ConditionalThrow(pred));
		}
	}
}
