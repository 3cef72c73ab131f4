/*
 * Rejects, as a prevalidation, a key result whose final Type has no matching Code row in the
 * KeyResultTypeCode table, reporting Invalid'KeyResult.Type.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class ValidKeyResultTypeRule : RuleBase
	{
		private IAttributeDefinition _keyResultType;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_keyResultType = meta.GetAttributeDefinition("KeyResult.Type");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			ctx.AddPrevalidation(LookUp(ctx.Final(_keyResultType), "KeyResultTypeCode", "Code", "Invalid'KeyResult.Type"));

		}

		/// <summary>
		/// Builds a single-table select filtered by one column equality and throws the given
		/// violation when it returns no row.
		/// </summary>
		private static Statement LookUp(Expression value, string table, string column, string violation)
		{
			var subt = new SimpleSelectStatement(table);
			subt.WhereEqual(subt[column], value);
			return ConditionalThrow(Predicate.NotExists(subt), violation);
		}

	}
}
