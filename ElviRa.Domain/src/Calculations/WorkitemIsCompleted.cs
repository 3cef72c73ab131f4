using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class WorkitemIsCompleted : IAttributeCalculation
    {
        private IAttributeDefinition _childrendescendantstodosum;


        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // The double-quoted Closed inside the filter is part of the attribute path syntax, as
            // are the @Sum aggregation and the bracketed filter.
            _childrendescendantstodosum = assetType.GetAttributeDefinition("ChildrenMeAndDown[AssetState!=\"Closed\"].ToDo.@Sum");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            return Predicate.Equal(ctx.GetExpression(_childrendescendantstodosum), Expression.Zero());
        }
    }
}
