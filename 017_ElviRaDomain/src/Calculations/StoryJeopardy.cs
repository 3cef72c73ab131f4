using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public partial class StoryJeopardy : IAttributeCalculation
    {
        #region IAttributeCalculation Members

        /// <summary>
        /// Needs no attributes, so initialization is left empty.
        /// </summary>
        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Numeric; }
        }

        /// <summary>
        /// With no attributes to read there is nothing to measure here, so the value is null;
        /// the Jeopardy column works it out from the dependencies' timebox dates.
        /// </summary>
        public Expression GetExpression(ICalculationContext ctx)
        {
            return Expression.Null();
        }

        #endregion
    }
}
