/*
 * Grid column that draws one box for each status available in the asset's scope, marking boxes as
 * complete up to and including the asset's current status, with the status name as a tooltip.
 * Status lists come from IStatusIndicatorColumnCache. The first cell that finds the attribute not
 * yet loaded loads it for every scope in the list. GetNeededAttributes asks for each asset type's
 * Scope attribute, so that lookup has data.
 */
using System;
using System.Linq;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Extensions;
using ElviRa.Web.Helpers;
using ElviRa.Web.Predicates;

namespace ElviRa.Web {
    public class StatusIndicatorColumn : CustomColumnTerm {

        public override bool IsSortable {
            get { return true; }
        }

        public override Justification Justification {
            get { return Justification.Center; }
        }

        public StatusIndicatorColumn(IProfile config) : base(config) {
            var def = Meta.GetAttributeDefinition(config["Selection"].Value);
            Selection.Add(def);
            AssetTypes = new AssetTypeSelection(def.AssetType);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            // Rows whose asset has a null Oid get an empty container.
            if (args.Asset.Oid.IsNull)
            {
                return new V1Container();
            }

            var def = Meta.GetAttributeDefinition(Config["Selection"].Value);

            var cache = Locator.Resolve<IStatusIndicatorColumnCache>();
            if (!cache.IsLoaded(def))
            {
                // One load covers the distinct Scope values of every asset in the list, not just
                // this row, so later cells are served from the cache.
                cache.Load(def, args.List.Select(a => a.GetAttributeValue("Scope")).Distinct());
            }
            // Scope must hold an Oid. A scope with no cached statuses yields an empty list and so
            // no boxes.
            var statuses = cache.Get(def, (Oid)args.Asset.GetAttributeValue("Scope"));

            var currentStatusData = GetStatusWithIndex(statuses, args, def);
            return CreateStatusIndicator(statuses.Count, currentStatusData.Item1, currentStatusData.Item2);
        }

        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            return new AttributeSelection(AssetTypes.Select(assetType => assetType.GetAttributeDefinition("Scope")));
        }

        /// <summary>
        /// Returns the zero-based position of the asset's current status in the ordered list with
        /// that status, or -1 and null when the status is not in the list.
        /// </summary>
        private static Tuple<int, Asset> GetStatusWithIndex(AssetList statuses, CellArguments args, IAttributeDefinition def)
        {
            int i = 0;
            foreach (Asset status in statuses)
            {
                if (status.Oid == (Oid)args.Asset.GetAttribute(def).Value)
                {
                    return new Tuple<int, Asset>(i, status);
                }
                i++;
            }
            return new Tuple<int, Asset>(-1, null);
        }

        private V1Span CreateStatusIndicator(int count, int index, Asset asset) {
            var indicator = new V1Span("status-indicator");
            for (int i = 0; i < count; i++) {
                // With count 4 and index 1, the first two boxes are complete. With index -1, none
                // are.
                var box = new V1Span(index >= i ? "complete" : string.Empty);
                indicator.AddControl(box);
            }
            // The tooltip is added only when the current status was found.
            if (asset != null && !asset.Oid.IsNull)
                indicator.Attributes.Add("title", Global.Loc.Resolve(AssetDisplayNameHelper.GetValue(asset)));
            return indicator;
        }

    }
}
