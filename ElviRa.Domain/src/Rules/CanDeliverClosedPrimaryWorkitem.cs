/*
 * Blocks a change to a primary workitem that was closed and stays closed unless its final delivery
 * category equals the fixed literal in _delivered. It is queued as a postvalidation and reports
 * ClosedAssetCannotEditExistingValues.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class CanDeliverClosedPrimaryWorkitem : RuleBase
	{
		/// <summary>
		/// The literal is typed as a 32-bit integer and is not sent as a parameter.
		/// </summary>
		private static readonly Expression _delivered = Expression.Literal(0xFD, DbType.Int32).DoNotParameterize();
		private IAttributeDefinition _deliverycategory;
		private IAttributeDefinition _assetState;
		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_deliverycategory = meta.GetAttributeDefinition("PrimaryWorkitem.DeliveryCategory");
			_assetState = meta.GetAttributeDefinition("PrimaryWorkitem.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
		    Expression postValue = ctx.Final(_deliverycategory);
            ctx.AddPostvalidation(
				ConditionalThrow(
                    ctx.WasClosedAndRemainsClosed(_assetState).And(Predicate.IsNot(postValue, _delivered)),
					"ClosedAssetCannotEditExistingValues"));
		}
	}
}
