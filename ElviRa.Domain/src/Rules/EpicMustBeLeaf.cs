/*
 * Post-validation for Epic: the condition is true when the epic's state goes from below Deleted to
 * exactly Deleted while any sub whose AssetState is not Dead exists.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class EpicMustBeLeaf : RuleBase
	{
        readonly Expression _deleted = (byte)AssetState.Deleted;

		IAttributeDefinition _state;
		IAttributeDefinition _subs;
		
		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
            _state = meta.GetAttributeDefinition("Epic.AssetState");
            // The filter excludes only Dead subs; closed ones still count.
            _subs = meta.GetAttributeDefinition("Epic.Subs[AssetState!='Dead']");
		}

		public void Process(IBusinessRuleContext ctx)
		{
		    var cond = Predicate.And(
		        Predicate.LessThan(ctx.Original(_state), _deleted),
		        Predicate.Equal(ctx.Final(_state), _deleted),
		        Predicate.Exists((SubqueryExpression)ctx.Final(_subs))
		    );

            ctx.AddPostvalidation(ConditionalThrow(cond));
        }
	}
}
