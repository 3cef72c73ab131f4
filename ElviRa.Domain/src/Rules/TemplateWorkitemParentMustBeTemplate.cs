/*
 * Postvalidation that a template workitem and its parent agree: if either one is in Template
 * state, both must have the same asset state, unless the workitem itself is Deleted.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class TemplateWorkitemParentMustBeTemplate : RuleBase, IBusinessRule {
		/// <summary>
		/// The Template state as a byte expression, built once per rule instance and compared
		/// against both states.
		/// </summary>
		private readonly Expression _template = (Expression)(byte)AssetState.Template;
		IAttributeDefinition _assetstate;
		IAttributeDefinition _parentassetstate;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_assetstate = meta.GetAttributeDefinition("Workitem.AssetState");
			_parentassetstate = meta.GetAttributeDefinition("Workitem.Parent.AssetState");
		}

		public void Process(IBusinessRuleContext ctx) {
			Expression assetstate = ctx.Final(_assetstate);
			Expression parentassetstate = ctx.Final(_parentassetstate);

			Predicate isTemplateP = Predicate.Equal(assetstate, _template);				 
			Predicate isParentTemplateP = Predicate.Equal(parentassetstate, _template);	
				
			// isTemplate || isParentTemplate
			LogicPredicate eitherIsTemplate = Predicate.Or(isTemplateP, isParentTemplateP);
			// assetstate != parentassetstate
			Predicate isNotTemplateWithParent = Predicate.NotEqual(assetstate, parentassetstate);
			// asset_now.assetstate != 255
			Predicate isNotDeleted = Predicate.NotEqual(assetstate, (byte)AssetState.Deleted);

			// Example: a Template story under an Active parent throws; a Template under a Template
			// parent passes; a Deleted story under a Template parent passes.
			LogicPredicate invalidTemplateParentComb = Predicate.And(eitherIsTemplate, isNotTemplateWithParent, isNotDeleted);
			ctx.AddPostvalidation(ConditionalThrow(invalidTemplateParentComb, "TemplateWorkitemParentMustBeTemplate"));
		}
	}
}
