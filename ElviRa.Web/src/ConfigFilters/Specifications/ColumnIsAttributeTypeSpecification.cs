/*
 * Matches a column when, for at least one given asset type, the column has a term for that type
 * and all of the term's definitions for the type have the required attribute type.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.FilterableRepositories;

namespace ElviRa.Web.ConfigFilters.Specifications {
    public class ColumnIsAttributeTypeSpecification : IMatchA<IColumnManagerColumn> {
		readonly IEnumerable<IAssetType> _types;
    	readonly AttributeType _attrType;

		public ColumnIsAttributeTypeSpecification(IEnumerable<IAssetType> types, AttributeType attrType) {
            _types = types;
			_attrType = attrType;
        }
        
        public bool IsAMatch(IColumnManagerColumn column) {
            return _types.Any(type => {
                                  var term = column[type];
                                  if (term == null) { return false; }
                                  var definition = term[type];
                                  // The Any check stops an empty definition list from matching,
                                  // since All is true on an empty sequence.
                                  return definition.Any() && definition.All(def => def.AttributeType == _attrType);
            });
        }
    }
}
