using System;

namespace ElviRa.Meta.Rules {
    using ElviRa.Relational;

    /// <remarks>
    /// <para>
    /// 	<strong>UniqueAttributeDefinitionName Rule</strong>
    /// </para>
    /// <para>
    /// Ensures the Attribute name (of any given type) is unique. This includes
    /// the Attribute names of anything in the hierarchy.
    /// For example, a Team Attribute name cannot be the same as a Task Attribute name.
    /// </para>
    /// </remarks>
    //FR: An attribute cannot share the same name with the base or subtypes of this base
    public class UniqueAttributeDefinitionName : RuleBase {
        private IAttributeDefinition _asset;
        private IAttributeDefinition _name;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _asset = meta.GetAttributeDefinition("AttributeDefinition.Asset");
            _name = meta.GetAttributeDefinition("AttributeDefinition.Name");
        }

        /// <summary>
        /// The owning type is matched as DescendantID, and attribute definitions are taken from
        /// each AncestorID found. The name is rejected if any of those already uses it, ignoring
        /// case.
        /// </summary>
        public void Process(IBusinessRuleContext ctx) {
            SimpleSelectStatement select = new SimpleSelectStatement();
            FromClause attribdef = select.From("AttributeDefinition_Now", "T");
            FromClause hierarchy = select.From("AssetTypeBaseHierarchy", "H");
            select.Where(
                Predicate.Equal(hierarchy["DescendantID"], ctx.Final(_asset))
                );
            select.Where(
                Predicate.Equal(attribdef["AssetID"], hierarchy["AncestorID"])
                );
            select.Where(
                Predicate.Equal(Expression.Upper(attribdef["Name"]), Expression.Upper(ctx.Final(_name)))
                );
            ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
