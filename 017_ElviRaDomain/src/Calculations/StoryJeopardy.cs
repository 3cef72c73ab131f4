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

        #endregion
    }
}
