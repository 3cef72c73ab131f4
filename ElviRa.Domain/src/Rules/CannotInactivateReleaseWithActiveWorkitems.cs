/*
 * Stops a release going from a state below Closed to exactly Closed while any epic or primary
 * workitem under it is not Closed. The check is queued as a prevalidation.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	internal class CannotInactivateReleaseWithActiveWorkitems : RuleBase
	{
		private readonly Expression _closed = (byte)AssetState.Closed;
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _epics;
		private IAttributeDefinition _primaryworkitems;


		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_assetstate = meta.GetAttributeDefinition("Release.AssetState");
			// The bracketed filters keep only children whose state is not Closed, so Exists means
			// an unclosed child remains.
			_epics = meta.GetAttributeDefinition("Release.Epics[AssetState!='Closed']");
			_primaryworkitems = meta.GetAttributeDefinition("Release.PrimaryWorkitems[AssetState!='Closed']");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			var wasOpen = ctx.Original(_assetstate) < _closed;
			var nowClosed = Predicate.Equal(ctx.Final(_assetstate), _closed);
			
			// Both casts expect these multivalue attributes to resolve to subqueries; any other
			// expression type makes the cast throw InvalidCastException.
			var epics = (SubqueryExpression)ctx.Final(_epics);
			var primaryworkitems = (SubqueryExpression)ctx.Final(_primaryworkitems);

			ctx.AddPrevalidation(
				ConditionalThrow(wasOpen & nowClosed & (epics.Exists | primaryworkitems.Exists)));
		}
	}
}
