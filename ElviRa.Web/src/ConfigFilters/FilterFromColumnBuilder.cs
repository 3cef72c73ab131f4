/*
 * Turns filterable columns into ConfigFilters for a set of asset types.
 * FiltersFromAssetTypesBuilder fetches candidate columns, keeps those the matcher accepts, builds
 * one filter per column with FilterFromColumnBuilder and drops filters whose labels repeat. Each
 * filter collects the attribute tokens of every asset type the column applies to. Its filter type
 * and default operation come from the attribute type of the first such asset type.
 */
using ElviRa.Meta;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Querying;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.Util.Filters;
using ElviRa.Utility.Extensions;


namespace ElviRa.Web.ConfigFilters
{
    public class FilterFromColumnBuilder : IBuildAViewModel<IColumnManagerColumn, ConfigFilter>
    {
        private readonly IEnumerable<IAssetType> _assetTypes;
        private readonly Util.ILocalizer _localizer;

        public FilterFromColumnBuilder(IEnumerable<IAssetType> assetTypes, Util.ILocalizer localizer)
        {
            _assetTypes = assetTypes;
            _localizer = localizer;
        }

        public ConfigFilter Build(IColumnManagerColumn column)
        {
            // An asset type contributes only when column[type] is non-null and column[type][type]
            // is non-null and non-empty.
            var columnTerms = _assetTypes.Where(type => column[type] != null && column[type][type] != null && column[type][type].Any()).Select( type=>
            {
                var columnTerm = column[type];
                return new {name = columnTerm.Name, attributeSelection = columnTerm.GetFilterSelection(type)};
            }).ToList();

            // The column needs at least one contributing asset type with a selection; otherwise
            // FirstOrDefault yields null and this member access throws.
            var attributeType = columnTerms.FirstOrDefault().attributeSelection.FirstOrDefault().AttributeType;

            return new ConfigFilter(columnTerms.SelectMany(i=>i.attributeSelection.Select(sel => sel.Token)))
            {
                groupName = FilterGroup.AdditionalFilters.ToString(),
                label = _localizer.Resolve(column.Heading),
                name = column.Name + ":" + columnTerms.Select(i=>i.name).Join("|"),
                type =  GetFilterType(attributeType).ToString(),
                operation = (attributeType == AttributeType.Text || attributeType == AttributeType.LongText ? FilterOperation.Contains : FilterOperation.Exists)
            }; 
        }

        /// <summary>
        /// Date maps to ConfigDate, and any attribute type other than Text, LongText or Date is
        /// treated as Numeric.
        /// </summary>
        private static FilterType GetFilterType(AttributeType attributeType)
        {
            switch (attributeType)
            {
                case AttributeType.Text:
                    return FilterType.Text;
                case AttributeType.LongText:
                    return FilterType.LongText;
                case AttributeType.Date:
                    return FilterType.ConfigDate;
                default:
                    return FilterType.Numeric;
            }
        }
    }

    public class FiltersFromAssetTypesBuilder : IBuildAViewModel<IEnumerable<IAssetType>, IEnumerable<ConfigFilter>>
    {
        private readonly IColumnManager _columnManager;
        private readonly Util.ILocalizer _localizer;
        private readonly FilterableRepositories.IMatchA<IColumnManagerColumn> _columnIsFilterable;

        public FiltersFromAssetTypesBuilder(Util.ILocalizer localizer, IColumnManager columnManager, FilterableRepositories.IMatchA<IColumnManagerColumn> columnIsFilterable)
        {
            _localizer = localizer;
            _columnManager = columnManager;
            _columnIsFilterable = columnIsFilterable;
        }
        
        public IEnumerable<ConfigFilter> Build(IEnumerable<IAssetType> types)
        {
            var filterFromColumnBuilder = new FilterFromColumnBuilder(types, _localizer);
            return _columnManager.GetAnyColumn(types)
                .Where(_columnIsFilterable.IsAMatch)
                .Select(filterFromColumnBuilder.Build)
                .Distinct(new ConfigFilterComparer());
        }
    }
}
