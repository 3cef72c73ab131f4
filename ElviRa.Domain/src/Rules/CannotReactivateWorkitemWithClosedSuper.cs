/*
 * Checks a Workitem save: the post-validation condition is true when the item goes from a state at
 * or above Closed but below Dead back to a state below Closed, while its super's final state is
 * Closed or higher and is not Deleted.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class CannotReactivateWorkitemWithClosedSuper : RuleBase
	{
        readonly Expression _closed = (byte)AssetState.Closed;
        readonly Expression _dead = (byte)AssetState.Dead;
        readonly Expression _deleted = (byte)AssetState.Deleted;

		IAttributeDefinition _assetstate;
		IAttributeDefinition _superstate;
		
		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_assetstate = meta.GetAttributeDefinition("Workitem.AssetState");
			_superstate = meta.GetAttributeDefinition("Workitem.Super.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			var wasstate = ctx.Original(_assetstate);
			var isnowstate = ctx.Final(_assetstate);
			var supernow = ctx.Final(_superstate);

			// States at or above Dead do not count as closed here, so moving such an item back
			// below Closed does not make this condition true.
			var wasClosed = (wasstate >= _closed & wasstate < _dead);
			var isNowOpen = (isnowstate < _closed);
			var superIsClosed = (supernow >= _closed);
		    var notDeleted = supernow.NotEqualTo(_deleted);
			ctx.AddPostvalidation(ConditionalThrow(wasClosed & isNowOpen & superIsClosed & notDeleted));
		}
	}
}
