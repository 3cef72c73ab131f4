/*
 * Prevalidation that throws whenever the final AssetType.Base of the changed asset type is
 * anything other than the fixed oid -5001. The initializer is ignored.
 */
using System.Data;
using ElviRa.Relational;

namespace ElviRa.Meta.Rules
{
    public class OnlyAllowAssetTypesDerivedFromList: RuleBase, IBusinessRule
    {
        private IAttributeDefinition _base; 

        private Expression _listoid; 

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _base = meta.GetAttributeDefinition("AssetType.Base");
            // Built once here and compared with IsNot on every change.
            _listoid = Expression.Literal(-5001, DbType.Int32);
        }

        #region IBusinessRule Members

        public void Process(IBusinessRuleContext ctx)
        {
            ctx.AddPrevalidation(ConditionalThrow(Predicate.IsNot(ctx.Final(_base), _listoid)));
        }

        #endregion
    }
}
