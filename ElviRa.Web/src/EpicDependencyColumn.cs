/*
 * A grid column for Epics showing two jeopardy icons, one comparing the epic's end date with its
 * Dependencies and one comparing it with its Dependants. The constructor selects PlannedEnd and
 * Scope.EndDate on the epic. ModifyQuery subselects the same attributes on both relations, so
 * related epics carry their dates. CalculateJeopardy takes the worst indicator across all related
 * epics in one direction.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Profile;
using ElviRa.Web.Util;
using ElviRa.Utility.Extensions;

#pragma warning disable 1591 // No documentation requirement for terms
namespace ElviRa.Web
{
    public class EpicDependencyColumn : CustomColumnTerm
    {
        private readonly IAttributeDefinition _epicDependencies;
        private readonly IAttributeDefinition _epicDependants;
        private readonly IAttributeDefinition _epicPlannedEnd;
        private readonly IAttributeDefinition _epicScopeEnd;
        /// <summary>
        /// Higher means worse: red 1.0, yellow 0.5, green -0.5. NaN means no indicator, and Maximum
        /// lets any real value replace it.
        /// </summary>
        private const double RedIndicator = 1.0;
        private const double YellowIndicator = 0.5;
        private const double NoIndicator = double.NaN;
        private const double GreenIndicator = -0.5;

        public override Justification Justification
        {
            get { return Justification.Center; }
        }

        public EpicDependencyColumn(IProfile config) : base(config)
        {
            // The column title comes from the profile's "Title" entry.
            Title = this.Config["Title"].Value;
            IAssetType epicType = Global.MetaModel.GetAssetType("Epic");
            _epicDependencies = epicType.GetAttributeDefinition("Dependencies");
            _epicDependants = epicType.GetAttributeDefinition("Dependants");
            _epicPlannedEnd = epicType.GetAttributeDefinition("PlannedEnd");
            // The scope end date serves as the fallback when PlannedEnd has no value.
            _epicScopeEnd = epicType.GetAttributeDefinition("Scope.EndDate");
            //Add the required attributes to the selection
            Selection.Add(_epicPlannedEnd);
            Selection.Add(_epicScopeEnd);
            AssetTypes = new AssetTypeSelection(new[] {epicType});
        }


        public override void ModifyQuery(IQuery2 query)
        {
            base.ModifyQuery(query);
            //subselect so we get data from the related assets
            var dependsSelect = query.SubSelect(_epicDependencies);
            dependsSelect.Selection.Add(_epicPlannedEnd);
            dependsSelect.Selection.Add(_epicScopeEnd);
            var dependantSelect = query.SubSelect(_epicDependants);
            dependantSelect.Selection.Add(_epicPlannedEnd);
            dependantSelect.Selection.Add(_epicScopeEnd);
        }


        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            // With polarity false, each dependency is the upstream side. With polarity true, this
            // epic is upstream of each dependant.
            double downStreamIndicator = CalculateJeopardy(args.Asset, _epicDependencies, false);
            double upStreamIndicator = CalculateJeopardy(args.Asset, _epicDependants, true);

            JeopardyIcon downJeopardyIcon = new JeopardyIcon(Global.Loc, downStreamIndicator, _epicDependencies.Name);
            JeopardyIcon upJeopardyIcon = new JeopardyIcon(Global.Loc, upStreamIndicator, _epicDependants.Name);

            return new V1Container() { downJeopardyIcon, upJeopardyIcon };
        }

        private double CalculateJeopardy(Asset asset, IAttributeDefinition def, bool polarity)
        {
            // Stays NaN when there are no related epics or when every comparison yields no
            // indicator.
            double indicator = double.NaN;

            var relatedEpics = asset.GetRelatedAssets(def);
            if (relatedEpics.Count > 0)
            {
                var plannedEnd = asset.GetAttribute(_epicPlannedEnd).Value;
                var scopeEnd = asset.GetAttribute(_epicScopeEnd).Value;
                // PlannedEnd is used, or the scope end date through OrElse when PlannedEnd has no
                // value.
                var myDate = new DB.DateTime(plannedEnd.OrElse(scopeEnd));
                foreach (var relatedEpic in relatedEpics)
                {
                    var relatedPlannedEnd = relatedEpic.GetAttribute(_epicPlannedEnd).Value;
                    var relatedScopeEnd = relatedEpic.GetAttribute(_epicScopeEnd).Value;
                    var relatedDate = new DB.DateTime(relatedPlannedEnd.OrElse(relatedScopeEnd));
                    indicator = Maximum(indicator, polarity ? GetIndicator(myDate, relatedDate) : GetIndicator(relatedDate, myDate));
                }

            }

            return indicator;
        }


        private double GetIndicator(DB.DateTime upstream, DB.DateTime downstream)
        {

            // Without a downstream date there is nothing to compare against. A missing upstream
            // date counts as DateTime.MaxValue, so it always yields red against a real downstream
            // date.
            if (downstream.IsNull)
            {
                return NoIndicator;
            }

            var downDateTime = downstream.ToDateTime();
            var upDateTime = upstream.IsNull ? System.DateTime.MaxValue : upstream.ToDateTime();

            // Example: upstream 1 Apr and downstream 1 Mar give red, upstream 1 Feb gives green,
            // and equal dates give yellow.
            if (upDateTime > downDateTime)
            {
                return RedIndicator;
            }
            else if (upDateTime < downDateTime)
            {
                return GreenIndicator;
            }
            else
            {
                return YellowIndicator;
            }

        }

        /// <summary>
        /// Example: Maximum(NaN, -0.5) is -0.5, Maximum(-0.5, 1.0) is 1.0, and Maximum(NaN, NaN) is
        /// NaN.
        /// </summary>
        private static double Maximum(double left, double right)
        {
            if (double.IsNaN(left))
            {
                return right;
            }
            if (double.IsNaN(right))
            {
                return left;
            }
            return left > right ? left : right;
        }

    }
}
