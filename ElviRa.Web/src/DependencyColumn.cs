/*
 * Shows two jeopardy icons for a PrimaryWorkitem, one for its dependencies and one for its
 * dependants. Each is scored by how far the related items' timeboxes overlap its own. The
 * constructor selects the item's timebox begin and end dates. ModifyQuery adds the same dates to
 * sub-selects of both relations, so CalculateJeopardy can read them from every related asset.
 */
using System;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Profile;
using DB = ElviRa.Data;

namespace ElviRa.Web
{
    public class DependencyColumn : CustomColumnTerm
    {
        private readonly IAttributeDefinition _primaryWorkitemDependencies;
        private readonly IAttributeDefinition _primaryWorkitemDependants;
        private readonly IAttributeDefinition _primaryWorkitemTimeboxBeginDate;
        private readonly IAttributeDefinition _primaryWorkitemTimeboxEndDate;

        public override Justification Justification
        {
            get { return Justification.Center; }
        }

        public DependencyColumn(IProfile config)
            : base(config)
        {
            Title = Config["Title"].Value;

            IAssetType primaryWorkitem = Global.MetaModel.GetAssetType("PrimaryWorkitem");
            _primaryWorkitemDependencies = primaryWorkitem.GetAttributeDefinition("Dependencies");
            _primaryWorkitemDependants = primaryWorkitem.GetAttributeDefinition("Dependants");
            _primaryWorkitemTimeboxBeginDate = primaryWorkitem.GetAttributeDefinition("Timebox.BeginDate");
            _primaryWorkitemTimeboxEndDate = primaryWorkitem.GetAttributeDefinition("Timebox." + "EndDate");
            Selection.Add(_primaryWorkitemTimeboxBeginDate);
            Selection.Add(_primaryWorkitemTimeboxEndDate);
            // Limits the column to the PrimaryWorkitem asset type.
            AssetTypes = new AssetTypeSelection(new IAssetType[] { primaryWorkitem });
        }

        public override void ModifyQuery(IQuery2 query)
        {
            base.ModifyQuery(query);

            IQuery2 dependencies  = query.SubSelect(_primaryWorkitemDependencies);
            dependencies.Selection.Add(_primaryWorkitemTimeboxBeginDate);
            dependencies.Selection.Add(_primaryWorkitemTimeboxEndDate);

            IQuery2 dependants  = query.SubSelect(_primaryWorkitemDependants);
            dependants.Selection.Add(_primaryWorkitemTimeboxBeginDate);
            dependants.Selection.Add(_primaryWorkitemTimeboxEndDate);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            // Polarity false scores dependencies; polarity true scores dependants.
            double dependenciesJeopardy = CalculateJeopardy(args.Asset, _primaryWorkitemDependencies, false);
            double dependantsJeopardy = CalculateJeopardy(args.Asset, _primaryWorkitemDependants, true);

            var dependencies = new JeopardyIcon(Global.Loc, dependenciesJeopardy, _primaryWorkitemDependencies.Name);
            var dependants = new JeopardyIcon(Global.Loc, dependantsJeopardy, _primaryWorkitemDependants.Name);

            var container = new V1Container { dependencies, dependants };

            return container;
        }
        
        /// <summary>
        /// For each related asset, the overlap is divided by the sum of both timebox lengths and
        /// the largest ratio is kept. Suppose this item runs from day 10 to 20 and a dependency
        /// from day 5 to 15. The score is (15 − 10) / (10 + 10) = 0.25, and a dependency ending on
        /// day 25 gives 0.75. With no related assets the result stays NaN.
        /// </summary>
        private double CalculateJeopardy(Asset asset, IAttributeDefinition def, bool polarity)
        {
            double ratio = double.NaN;
            AssetList relatedAssets = asset.GetRelatedAssets(def);
            if (relatedAssets.Count > 0)
            {
                DB.DateTime left0 = new DB.DateTime(asset.GetAttribute(_primaryWorkitemTimeboxBeginDate).Value);
                DB.DateTime right0 = new DB.DateTime(asset.GetAttribute(_primaryWorkitemTimeboxEndDate).Value);
                Double left = ToDouble(left0);
                Double right = ToDouble(right0);
                Double thisSize = right - left;
                foreach (Asset related in relatedAssets)
                {
                    DB.DateTime relatedLeft0 =
                        new DB.DateTime(related.GetAttribute(_primaryWorkitemTimeboxBeginDate).Value);
                    DB.DateTime relatedRight0 =
                        new DB.DateTime(related.GetAttribute(_primaryWorkitemTimeboxEndDate).Value);

                    Double relatedLeft = ToDouble(relatedLeft0);
                    Double relatedRight = ToDouble(relatedRight0);
                    Double relatedSize = relatedRight - relatedLeft;

                    // Dependants measure this item's end past the related start; dependencies
                    // measure the related end past this item's start.
                    Double jeopardy = polarity ? right - relatedLeft : relatedRight - left;
                    Double range = thisSize + relatedSize;
                    Double thisRatio = jeopardy / range;
                    ratio = Maximum(ratio, thisRatio);
                    if (ratio >= 1)
                    {
                        // A ratio of 1 or more already decides the maximum, so the remaining
                        // related assets are not read.
                        break;
                    }
                }
            }
            return ratio;
        }

        private static Double ToDouble(DB.DateTime dateTime)
        {
            // A missing date counts as DateTime.MaxValue, which places an open-ended timebox at
            // the far future.
            return dateTime.IsNull ? DateTime.MaxValue.Ticks : dateTime.ToDateTime().Ticks;
        }

        private static Double Maximum(Double left, Double right)
        {
            // NaN means no value yet, so the other argument wins.
            if (Double.IsNaN(left)) return right;
            if (Double.IsNaN(right)) return left;
            return left > right ? left : right;
        }
    }
}
