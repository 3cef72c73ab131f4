using System;

namespace ElviRa.Meta.Rules {
    using ElviRa.Relational;

    /// <remarks>
    /// <para>
    /// 	<strong>UniqueAssetTypeName Rule</strong>
    /// </para>
    /// <para>
    /// Ensures the AssetType name (of any given type) is unique.
    /// </para>
    /// </remarks>
    //FR: A type name cannot be used more than once in the database
    public class UniqueAssetTypeName : RuleBase {
        private IAttributeDefinition _name;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _name = meta.GetAttributeDefinition("AssetType.Name");
        }

        /// <summary>
        /// Compared through Upper on both sides, so "Story" and "STORY" clash. The check runs
        /// against every row of AssetType_Now.
        /// </summary>
        public void Process(IBusinessRuleContext ctx) {
            SimpleSelectStatement select = new SimpleSelectStatement();
            FromClause assettype = select.From("AssetType_Now");
            select.Where(
                Predicate.Equal(Expression.Upper(assettype["Name"]), Expression.Upper(ctx.Final(_name)))
            );
            ctx.AddPrevalidation(ConditionalThrow(Predicate.Exists(select)));
        }
    }
}
