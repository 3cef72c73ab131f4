/*
 * Decides whether a work item may be inactivated. Initialize looks up four attributes, and
 * GetExpression combines them with fixed literals into one predicate. The item must be below
 * Closed. An Epic must also have no sub that is not Closed. Every type except Theme must also have
 * all non-closed children able to update.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class WorkitemIsInactivateValid : IAttributeCalculation
    {
        /// <summary>
        /// Closed as a byte literal, reused in the state comparison.
        /// </summary>
        private readonly Expression _closed = (Expression) (byte) AssetState.Closed;
        /// <summary>
        /// Fixed-length ANSI string literals, compared against the AssetType attribute.
        /// </summary>
        private readonly Expression _themeType = Expression.Literal("Theme", System.Data.DbType.AnsiStringFixedLength);
        private readonly Expression _epicType  = Expression.Literal("Epic", System.Data.DbType.AnsiStringFixedLength);

        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _subitems;
        private IAttributeDefinition _canUpdateChildren;
        private IAttributeDefinition _assetType;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            _subitems = assetType.GetAttributeDefinition("Subs[AssetState!='Closed']");
            // The @And aggregation combines CanUpdate over the children whose state is not Closed
            // into a single boolean.
            _canUpdateChildren = assetType.GetAttributeDefinition("Children[AssetState!='Closed'].CanUpdate.@And");
            _assetType = assetType.GetAttributeDefinition("AssetType");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            var assetStateExpr = ctx.GetExpression(_assetstate);
            var subAssetsExpression = (SubqueryExpression) ctx.GetExpression(_subitems);
            var canUpdateChildrenExpr = ctx.GetExpression(_canUpdateChildren);
            var assetTypeExpr = ctx.GetExpression(_assetType);
            var isThemeAssetType = assetTypeExpr.EqualTo(_themeType);
            var isNotEpicAssetType = assetTypeExpr.NotEqualTo(_epicType);

            // The relational < binds tighter than &, so the state test is a separate conjunct. For
            // example, an open Epic with one open sub fails the middle term. An open Theme skips
            // the children check through the last term.
            return assetStateExpr
                   < _closed
                   & (isNotEpicAssetType | subAssetsExpression.NotExists)
                   & (isThemeAssetType | (Predicate) canUpdateChildrenExpr);
                
        }
    }
}
