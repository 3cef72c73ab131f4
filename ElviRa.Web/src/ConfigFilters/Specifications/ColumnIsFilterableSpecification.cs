/*
 * Decides whether a column may be offered as a filter by combining seven specifications built over
 * the same asset types. The column must be visible, filterable and single-valued, and it must have
 * a date, numeric, text or long text attribute type.
 */
using System.Collections.Generic;
using ElviRa.FilterableRepositories;

namespace ElviRa.Web.ConfigFilters.Specifications {
    public class ColumnIsFilterableSpecification : IMatchA<IColumnManagerColumn> {
        private readonly ColumnIsVisibleSpecification _columnIsVisibleSpecification;
        private readonly ColumnIsAttributeTypeSpecification _columnIsAttributeTypeDateSpecification;
        private readonly ColumnIsAttributeTypeSpecification _columnIsAttributeNumericTypeSpecification;
        private readonly ColumnIsAttributeTypeSpecification _columnIsAttributeTextTypeSpecification;
        private readonly ColumnIsAttributeTypeSpecification _columnIsAttributeLongTextTypeSpecification;
		private readonly FilterIsNotBlackListedSpecification _filterIsNotBlackListedSpecification;
		private readonly FilterIsNotMultiValueSpecification _filterIsNotMultiValueSpecification;

        public ColumnIsFilterableSpecification(IEnumerable<IAssetType> types) {
            _columnIsVisibleSpecification = new ColumnIsVisibleSpecification(types);
            _columnIsAttributeTypeDateSpecification = new ColumnIsAttributeTypeSpecification(types, AttributeType.Date);
            _columnIsAttributeNumericTypeSpecification = new ColumnIsAttributeTypeSpecification(types, AttributeType.Numeric);
            _columnIsAttributeTextTypeSpecification = new ColumnIsAttributeTypeSpecification(types, AttributeType.Text);
            _columnIsAttributeLongTextTypeSpecification = new ColumnIsAttributeTypeSpecification(types, AttributeType.LongText);
			_filterIsNotBlackListedSpecification = new FilterIsNotBlackListedSpecification(types);
			_filterIsNotMultiValueSpecification = new FilterIsNotMultiValueSpecification(types);
        }

        /// <summary>
        /// Every sub-specification runs for each column, with no short-circuit. Each one checks its
        /// own Any over the types, so the conditions can be satisfied by different asset types.
        /// Example: a visible, filterable, single-value numeric column matches, while the same
        /// column with an attribute type outside these four fails.
        /// </summary>
        public bool IsAMatch(IColumnManagerColumn column) {
            var isVisible 					= _columnIsVisibleSpecification.IsAMatch(column);
            var isNotBlackList 				= _filterIsNotBlackListedSpecification.IsAMatch(column);
			var isNotMultiValue				= _filterIsNotMultiValueSpecification.IsAMatch(column);
	        var isDate 						= _columnIsAttributeTypeDateSpecification.IsAMatch(column);
	        var isNumeric 					= _columnIsAttributeNumericTypeSpecification.IsAMatch(column);
            var isText 						= _columnIsAttributeTextTypeSpecification.IsAMatch(column);
            var isLongText 					= _columnIsAttributeLongTextTypeSpecification.IsAMatch(column);
	        
            return isVisible && isNotBlackList && isNotMultiValue && (isDate || isNumeric || isText || isLongText);
        }
    }
}
