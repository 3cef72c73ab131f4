/*
 * Multiselect DTO for regression tests; IsReadOnly is requested as an aggregate over the selection
 * and is held as a string.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {
    [AttributeDefinition("IsReadOnly", IsAggregate = true)]
    [AttributeDefinition(MultiselectDefinitions.Oid)]
    public class RegressionTestMultiActionMenuDto : MultiselectDTO {
        public string IsReadOnly { get; set; }
    }
}
