/*
 * Produces the value list and type for one bubble chart axis from criteria holding an attribute, a
 * set of assets and a scope. Values are filled only for single-valued relation attributes.
 * Numeric, date and other attributes get an empty list and the type from GetChartType. For a
 * relation, a localized "None" entry comes first. It is followed either by every item of the
 * related List type, read from the store and sorted by its default order attribute, or by the
 * display values of the given assets. GetChartType is static and is also used by the color
 * builder.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.Reports;
using ElviRa.Web.Util;

namespace ElviRa.Web.ModelBuilders.Reports {
    public class BubbleChartAxisBuilder : IBuildAViewModel<AxisModel> {
        private readonly BubbleChartAxisBuilderCriteria _input;
        private readonly IDataRetriever _dataRetriever;
        private readonly ILocalizer _localizer;
        private readonly IAssetType _listAssetType;

        public BubbleChartAxisBuilder(BubbleChartAxisBuilderCriteria input, IDataRetriever dataRetriever, ILocalizer localizer, IMetaModel meta) {
            _input = input;
            _dataRetriever = dataRetriever;
            _localizer = localizer;
            // Resolved once here. BuildCategoryValues compares the related asset type against it
            // to choose between the list path and the distinct-value path.
            _listAssetType = meta.GetAssetType("List");
        }

        /// <summary>
        /// Returns "Numeric", "DateTime", or "Category", the last only for single-valued relations.
        /// Any other type, including a multivalued relation, gives an empty string.
        /// </summary>
        public static string GetChartType(IAttributeDefinition attributeDefinition) {
            string result = "";
            if(attributeDefinition.AttributeType == AttributeType.Numeric) {
                result = "Numeric";
            }
            else if(attributeDefinition.AttributeType == AttributeType.Date) {
                result = "DateTime";
            }
            else if(attributeDefinition.AttributeType == AttributeType.Relation && !attributeDefinition.IsMultivalue) {
                result = "Category";
            }

            return result;
        }

        public AxisModel Build() {
            var values = new List<object>();

            // Uses the same test as the Category branch of GetChartType, so values are filled
            // exactly when Type is "Category".
            if(_input.AttributeDefinition.AttributeType == AttributeType.Relation && !_input.AttributeDefinition.IsMultivalue) {
                BuildCategoryValues(values);
            }

            return new AxisModel {
                Values = values,
                Type = GetChartType(_input.AttributeDefinition)
            };
        }

        private void BuildCategoryValues(IList<object> values) {
            // Added before either path runs, so "None" always sits at index 0 of the values.
            values.Add(_localizer.Resolve("None"));
            // List-type targets are read from the data store rather than from the assets passed in
            // the criteria.
            if(_input.AttributeDefinition.RelatedAssetType.Is(_listAssetType)) {
                BuildListValues(values);
                return;
            }

            BuildDistinctValues(values);
        }

        private void BuildDistinctValues(IList<object> values) {
            // Assets are ordered by the attribute's order-by attribute, so their display values
            // come out in that order. DB.Null display values are dropped before being added.
            var sortedAssets = _input.Assets.OrderBy(a => a.GetAttributeValue(_input.AttributeDefinition.OrderByAttribute));
            var distinctValues = sortedAssets.Select(item => item.GetAttributeValue(_input.AttributeDefinition.DisplayByAttribute)).
                Where(item => item != DB.Null);

            values.AddRangeUniquely(distinctValues);
        }

        private void BuildListValues(IList<object> values) {
            var query = new Query2(_input.AttributeDefinition.RelatedAssetType);
            IAttributeDefinition scopeListDefAttrib;
            // The scope filter is applied only when the related type has a
            // SelectedInSchemes.Scopes attribute. Otherwise every item of that type is retrieved.
            if(_input.AttributeDefinition.RelatedAssetType.TryGetAttributeDefinition(
                "SelectedInSchemes.Scopes", out scopeListDefAttrib)) {
                query.Include(scopeListDefAttrib, _input.Scope);
            }

            query.Selection.Add(_input.AttributeDefinition.RelatedAssetType.DefaultDisplayByAttribute);
            // Only the default display-by attribute is selected, sorted ascending by the default
            // order attribute. Each returned asset contributes that display value, with no null
            // filtering.
            query.OrderBy = query.OrderBy.MajorSort(_input.AttributeDefinition.RelatedAssetType.DefaultOrderByAttribute, Order.Ascending);
            var result = _dataRetriever.Retrieve(query);
            values.AddRange(result.Assets.Select(value => value.GetAttributeValue(_input.AttributeDefinition.RelatedAssetType.DefaultDisplayByAttribute)));
        }
    }

    /// <summary>
    /// Input for BubbleChartAxisBuilder. Assets feed the distinct-value path, and Scope narrows the
    /// list query.
    /// </summary>
    public class BubbleChartAxisBuilderCriteria {
        public IEnumerable<Asset> Assets { get; set; }
        public IAttributeDefinition AttributeDefinition { get; set; }
        public OidCollection Scope { get; set; }
    }
}
