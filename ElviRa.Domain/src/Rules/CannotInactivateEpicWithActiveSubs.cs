/*
 * Checks an Epic save: the post-validation condition given to ConditionalThrow is true when the
 * epic's AssetState goes from below Closed to exactly Closed while some sub not in the Closed
 * state still exists.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class CannotInactivateEpicWithActiveSubs : RuleBase
	{
        readonly Expression _closed = (byte)AssetState.Closed;

		IAttributeDefinition _assetstate;
		IAttributeDefinition _subs;
		
		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
            _assetstate = meta.GetAttributeDefinition("Epic.AssetState");
            // The bracket filter keeps only subs whose AssetState is not Closed.
            _subs = meta.GetAttributeDefinition("Epic.Subs[AssetState!='Closed']");
		}

		public void Process(IBusinessRuleContext ctx)
		{
            Predicate wasOpen = (ctx.Original(_assetstate) < _closed);
            Predicate isNowClosed = Predicate.Equal(ctx.Final(_assetstate), _closed);
            var select = (SubqueryExpression)ctx.Final(_subs);
            ctx.AddPostvalidation(ConditionalThrow(wasOpen & isNowClosed & (select.Exists)));
        }
	}
}
