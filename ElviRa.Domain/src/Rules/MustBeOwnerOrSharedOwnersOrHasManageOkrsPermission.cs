/*
 * After the change is applied, rejects it if the asset's IsReadOnly flag was set beforehand.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class MustBeOwnerOrSharedOwnersOrHasManageOkrsPermission : RuleBase, IBusinessRule {
		private IAttributeDefinition _isReadOnly;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			// The initializer string names the asset type whose IsReadOnly attribute is read.
			_isReadOnly = meta.GetAssetType(initializer).GetAttributeDefinition("IsReadOnly");
		}

		public void Process(IBusinessRuleContext ctx) {
			ctx.AddPostvalidation(ConditionalThrow(Predicate.OfExpression(ctx.Original(_isReadOnly))));
		}
	}
}
