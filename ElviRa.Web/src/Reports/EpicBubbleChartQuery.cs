/*
 * Builds the data for an epic bubble chart. Each epic that passes the filters becomes a point
 * whose x, y, size and colour values come from Epic attributes named by request parameters.
 * Execute resolves the scope through the base class, builds and filters one Epic query, and
 * formats each attribute value through GetAttributeValue. It then asks endowed view-model builders
 * for the two axis models and the colour model. The result has an "Epics" list with one entry per
 * epic and an "Axes" list in the order x, y, colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.ModelBuilders.Reports;
using ElviRa.Web.Models.Reports;
using ElviRa.Web.Util;

namespace ElviRa.Web.Reports
{
    public class EpicBubbleChartQuery : BaseReportQuery
    {
        #region Static Report Metadata
        public const string Name = "EpicBubble";
        private const string Description = "Provides information on Epics based on the Priorities.";

        /// <summary>
        /// The report's own parameters are combined with ScopeParameterList using Name as the key.
        /// ReportQueryParameters needs every parameter that ResolveScope reads to be configured,
        /// and it builds a dictionary by name.
        /// </summary>
        private static readonly List<ReportQueryParameter> ParameterList = new List<ReportQueryParameter>
            {
                new ReportQueryParameter("epic"),
                new ReportQueryParameter("strategicTheme"),
                new ReportQueryParameter("epicCategory"),
                new ReportQueryParameter("xAxis"),
                new ReportQueryParameter("yAxis"),
                new ReportQueryParameter("color"),
                new ReportQueryParameter("size"),
                new ReportQueryParameter("includeClosed"),
            }.Union(ScopeParameterList, x => x.Name).ToList<ReportQueryParameter>();
        #endregion

        /// <summary>
        /// Number of decimal places kept for numeric attribute values, so 3.14159 is returned as
        /// 3.14.
        /// </summary>
        private const int ROUNDING_PRECISION = 2;
        private readonly ILocalizer _localizer;
        private readonly IEndowObjects _endowmentService;
        private readonly IMetaModel meta;
        private readonly IDataRetriever services;
        private readonly IScopeContextResolver scopeResolver;

        /// <summary>
        /// Injectable constructor for the report
        /// </summary>
        public EpicBubbleChartQuery(ILocalizer localizer, IEndowObjects endowmentService, IMetaModel meta, IDataRetriever services, IScopeContextResolver scopeResolver) : base(Name, Description, ParameterList)
        {
            _localizer = localizer;
            _endowmentService = endowmentService;
            this.meta = meta;
            this.services = services;
            this.scopeResolver = scopeResolver;
        }

        public override Dictionary<string, List<object>> Execute(IDictionary<string, string> inputParameters)
        {
            var reportQueryParameters = new ReportQueryParameters(inputParameters, ParameterList);
            // Runs before any other parameter is read, so a request without scope fails with 400
            // before the query is built.
            var scope = ResolveScope(scopeResolver, meta, reportQueryParameters);

            var epic = reportQueryParameters.GetOid(meta, "epic");
            var strategicTheme = reportQueryParameters.GetOid(meta, "strategicTheme");
            var epicCategory = reportQueryParameters.GetOid(meta, "epicCategory");

            var epicAssetType = meta.GetAssetType("Epic");
            var attributeNameAttributeDefinition = epicAssetType.GetAttributeDefinition("Name");
            var attributeNumberAttributeDefinition = epicAssetType.GetAttributeDefinition("Number");
            // The size, axis and colour parameters are attribute names on Epic, looked up directly
            // on the Epic asset type.
            var attributeSizeAttributeDefinition = epicAssetType.GetAttributeDefinition(reportQueryParameters.GetString("size"));
            var xAttributeDefinition = epicAssetType.GetAttributeDefinition(reportQueryParameters.GetString("xAxis"));
            var yAttributeDefinition = epicAssetType.GetAttributeDefinition(reportQueryParameters.GetString("yAxis"));
            var colorAttributeDefinition = epicAssetType.GetAttributeDefinition(reportQueryParameters.GetString("color"));
            // When the colour attribute is the StrategicThemes relation, the query reads the
            // themes' names instead of the bare relation, and GetAttributeValue returns those
            // names as a list.
            var strategicThemeNameAttributeDefinition = colorAttributeDefinition.Name == "StrategicThemes" ? epicAssetType.GetAttributeDefinition(reportQueryParameters.GetString("color") + ".Name") : colorAttributeDefinition;
            // Sorting uses the colour attribute's order-by attribute, when it has one, so bubbles
            // come back grouped by colour.
            var sortAttributeDefinition = strategicThemeNameAttributeDefinition.OrderByAttribute;
            // includeClosed defaults to true when the request leaves it out, because its parameter
            // entry has no default.
            var includeClosed = reportQueryParameters.GetBool("includeClosed") ?? true;

            var query = new Query2(epicAssetType) { IsHistorical = false };
            var selections = new List<IAttributeDefinition>
                {
                    attributeNameAttributeDefinition,
                    attributeNumberAttributeDefinition,
                    strategicThemeNameAttributeDefinition,
                    xAttributeDefinition,
                    yAttributeDefinition,
                    attributeSizeAttributeDefinition
                };

            // Display-by and order-by attributes are selected too. GetAttributeValue reads
            // relation values through their display-by attribute, and the axis builders get the
            // same assets.
            if (xAttributeDefinition.DisplayByAttribute != null)
               selections.Add(xAttributeDefinition.DisplayByAttribute);

            if (yAttributeDefinition.DisplayByAttribute != null)
                selections.Add(yAttributeDefinition.DisplayByAttribute);

            if (strategicThemeNameAttributeDefinition.DisplayByAttribute != null)
                selections.Add(strategicThemeNameAttributeDefinition.DisplayByAttribute);

            if (xAttributeDefinition.OrderByAttribute != null)
                selections.Add(xAttributeDefinition.OrderByAttribute);

            if (yAttributeDefinition.OrderByAttribute != null)
                selections.Add(yAttributeDefinition.OrderByAttribute);

            query.Selection.Add(selections);

            if (sortAttributeDefinition != null)
            {
                query.OrderBy = query.OrderBy.MajorSort(sortAttributeDefinition, Order.Ascending);
            }

            query.Filter.Exclude(meta.GetAttributeDefinition("BaseAsset.AssetState"), includeClosed ? AssetState.Closed | AssetState.Active : AssetState.Closed);

            // A single scope oid becomes a single-value include. The epic, strategicTheme and
            // epicCategory oids add no filter when they are absent.
            AddFilterInclude(query, "Epic.Scope", scope);
            AddFilterInclude(query, "Epic.Category", epicCategory);
            AddFilterInclude(query, "Epic.SuperAndUp:Epic", epic);
            AddFilterInclude(query, "Epic.SuperMeAndUp:Epic.StrategicThemes", strategicTheme);

            // If the epic parameter is an explicit null oid, the inner clause requires epics with
            // no ancestors. Otherwise it matches epics whose ancestors include the $Epic
            // placeholder.
            var epicSuperClause = (epic != null && epic.IsNull) ? ";SuperAndUp.@Count='0'" : ";SuperAndUp=$Epic";
            // This token filter refers to $Scope, $Category and $Epic, which take their values
            // from the FilterContext entries added below. Those entries must be in place before
            // Retrieve runs.
            query.Filter2.FromToken("-SuperAndUp:Epic[Scope=$Scope;AssetState!='Dead';Category=$Category" + epicSuperClause + "]", epicAssetType);

            query.FilterContext.Add("$Scope", scope);
            query.FilterContext.Add("$Category", epicCategory);
            query.FilterContext.Add("$StrategicTheme", strategicTheme);
            query.FilterContext.Add("$Epic", epic);

            var result = services.Retrieve(query);
            var epics = new Dictionary<string, List<object>>{ {"Epics", new List<object>()} };

            var isColorMultiValue = strategicThemeNameAttributeDefinition.IsMultivalue;
            foreach (var asset in result.Assets)
            {
                var x = GetAttributeValue(asset, xAttributeDefinition);
                var y = GetAttributeValue(asset, yAttributeDefinition);
                var size = GetAttributeValue(asset, attributeSizeAttributeDefinition);
                // For StrategicThemes.Name this is the list of all theme names. For any other
                // colour attribute it is a single value.
                var color = GetAttributeValue(asset, strategicThemeNameAttributeDefinition);

                var epicDetails = new
                    {
                        Name = asset.GetAttributeValue(attributeNameAttributeDefinition),
                        Number = asset.GetAttributeValue(attributeNumberAttributeDefinition),
                        Size = size,
                        Color = isColorMultiValue ? color : new[] { color },
                        Oid = asset.Oid.Token,
                        X = x,
                        Y = y
                    };
               
                epics["Epics"].Add(epicDetails);
            }

            // The axis builders receive every retrieved asset plus the scope, while the colour
            // builder gets only the attribute definition. Clients read the entries by position: x,
            // then y, then colour.
            epics["Axes"] = new List<object> {
                _endowmentService.Endow(
                    new BubbleChartAxisBuilderCriteria { Assets = result.Assets, AttributeDefinition = xAttributeDefinition, Scope = scope })
                    .With<IBuildAViewModel<AxisModel>>().Build(),
                    _endowmentService.Endow(
                    new BubbleChartAxisBuilderCriteria { Assets = result.Assets, AttributeDefinition = yAttributeDefinition, Scope = scope })
                    .With<IBuildAViewModel<AxisModel>>().Build(),
                _endowmentService.Endow(strategicThemeNameAttributeDefinition)
                    .With<IBuildAViewModel<ColorModel>>().Build()
            };

            return epics;
        }

        /// <summary>
        /// Checks run in order, and the first match decides the result. Theme names return every
        /// value. Relations return the display-by value, or the localized "None" when it is null. A
        /// non-null PlannedEnd is moved one day earlier. Text that parses as a double is rounded to
        /// two decimals. Anything else returns its string form, or null when that string is empty.
        /// </summary>
        private object GetAttributeValue(Asset asset, IAttributeDefinition attribute)
        {
            if (attribute.Name.Equals("StrategicThemes.Name"))
            {
                return asset.GetAttributeValues(attribute);
            }

            if (attribute.AttributeType == AttributeType.Relation)
            {
                var value = asset.GetAttribute(attribute.DisplayByAttribute);
                return value.Value == DB.Null ? _localizer.Resolve("None") : value.Value;
            }

            if (attribute.Name.Equals("PlannedEnd"))
            {
                var value = asset.GetAttributeValue(attribute);
                return value == DB.Null ? value : ((DateTime)value).AddDays(-1);
            }

            var attributeValue = asset.GetAttributeValue(attribute);

            // Parsing uses the current culture, so whether a decimal string counts as numeric
            // depends on that culture's separators.
            if (double.TryParse(attributeValue.ToString(), out var attributeValueDouble)) 
            {
                return Math.Round(attributeValueDouble, ROUNDING_PRECISION);
            }

            var raw = attributeValue.ToString();
            return string.IsNullOrEmpty(raw) ? null : raw;
        }
    }
}
