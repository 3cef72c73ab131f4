/*
 * Rejects a change whose new value for a configured attribute already appears in that asset type's
 * table. The initializer names both as Type.Attribute. Process adds nothing when the attribute
 * receives no new value.
 */
using ElviRa.Relational;
using System;

namespace ElviRa.Meta.Rules
{
    public class AttributeValueMustBeUnique: RuleBase, IBusinessRule
    {
        private IAssetType _assetType;
        private IAttributeDefinition _attributeDef;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // Only the first two pieces are read: X.Y.Z uses X and Y, and a string with no dot
            // makes pieces[1] throw.
            string[] pieces = initializer.Split('.');
            _assetType = meta.GetAssetType(pieces[0]);
            _attributeDef = _assetType.GetAttributeDefinition(pieces[1]);
        }

        public void Process(IBusinessRuleContext ctx)
        {      
            if (!ctx.HasNewValue(_attributeDef)) 
                return; // Attribute is unchanged.

            var select = new SimpleSelectStatement();
            FromClause from = ctx.EnlistAssetTable(_assetType, select, null);  
            ctx.SetCondition(_attributeDef, true, ctx.Final(_attributeDef), select, from);

            ctx.AddPrevalidation(
                ConditionalThrow(Predicate.Exists(select)));
        }
    }   
}
