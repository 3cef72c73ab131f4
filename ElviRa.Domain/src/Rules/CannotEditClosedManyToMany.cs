/*
 * Rejects any change to an asset that was closed and is still closed or dead afterwards, reported
 * as ClosedAssetCannotEditExistingValues in a postvalidation.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class CannotEditClosedManyToMany : RuleBase
	{
		private IAttributeDefinition _assetState;
		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_assetState = meta.GetAttributeDefinition("BaseAsset.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			ctx.AddPostvalidation( ConditionalThrow(ctx.WasClosedAndRemainsClosedOrDead(_assetState), "ClosedAssetCannotEditExistingValues") );	
		}
	}
}
