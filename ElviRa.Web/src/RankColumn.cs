/*
 * Grid column that shows each row's rank, worked out from the row's position in the sorted list
 * and the paging offset. In edit mode, for assets that are not read-only, the rank is a validated
 * text box with move-up and move-to-top icons, and the ChangeRanks client script is registered for
 * the gadget. A value appears only when the row's type relates to the configured asset types and
 * the list is sorted. The sort direction comes from the first query level that orders by the
 * column's first selected attribute.
 */
using System.Collections.Generic;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Models;

namespace ElviRa.Web {
    public class RankColumn : CustomColumnTerm {

        /// <summary>
        /// AddRankIcon also uses the enum names in the localization keys "Rank'Up" and "Rank'Top".
        /// </summary>
        private enum RankAction {
            Top,
            Up
        }

        public override bool IsSortable {
            get { return true; }
        }

        public override bool IsEditable {
            get { return true; }
        }

        /// <summary>
        /// The title and extra attributes come from the profile, and the attributes are merged into
        /// the selection set up by the base class.
        /// </summary>
        public RankColumn(IProfile config)
            : base(config, "AssetTypes") {
            Title = Config["Title"].Value;
            Selection = AttributeSelection.Merge(
                Selection,
                new AttributeSelection(Config["Selection"].Value, Meta)
            );
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            var v1Div = new V1Div("rank-cell");

            // Rows whose type is unrelated to the configured types, and every row of an unsorted
            // list, get an empty rank-cell div.
            bool validRankAsset = AssetTypes.IncludesAncestorOrDescendantOf(args.Asset.AssetType);
            if(validRankAsset && args.IsSorted) {
                var scriptSite = args.ScriptSite;

                // Passing the paging start lets ranks continue across pages instead of restarting
                // at 1 on each page.
                var rankValue = CalculateRankValue(args.Index, args.IsSortedAscending, args.Query.Paging.Start, args.List.TotalAvailable);

                if(args.ControlMode == ControlMode.Edit && !Helper.IsReadOnly(args.Asset)) {
                    var contents = MakeEditableRankControl(rankValue.ToString());
                    v1Div.AddControl(contents);

                    // The validators are bound to the text box through its ID.
                    var id = contents.ID;
                    v1Div.AddControl(new ValidatorControl(
                        id,
                        null,
                        BuildValidators(id, scriptSite)));

                    // Up is added before Top, which sets the order of the icons inside the cell.
                    AddRankIcon(RankAction.Up, v1Div);
                    AddRankIcon(RankAction.Top, v1Div);

                    OnRenderedEditableCell(args);
                } else {
                    v1Div.AddControl(MakeReadOnlyRankControl(rankValue.ToString()));
                }

                scriptSite.Uses("V1.Gadgets.ChangeRanks");
                // Registration is keyed per gadget ID, while this method runs once for each cell.
                scriptSite.RegisterOneTimeScript("RankColumn/" + args.Gadget.ID, "V1.Gadgets.ChangeRanks.Register(#)", args.Gadget.ID);
            }

            return v1Div;
        }

        public override string GetStringValue(CellArguments args) {
            return GetExportValue(args)?.ToString();
        }

        /// <summary>
        /// Unlike GetCellContents, this passes 0 as the start, so the exported rank depends only on
        /// the row index and the total.
        /// </summary>
        public override object GetExportValue(CellArguments args) {
            bool validRankAsset = AssetTypes.IncludesAncestorOrDescendantOf(args.Asset.AssetType);

            if(validRankAsset && args.IsSorted) {
                return CalculateRankValue(args.Index, args.IsSortedAscending, 0, args.List.TotalAvailable);
            }

            return null;
        }

        private static IEnumerable<BaseDomValidator> BuildValidators(string id, IScriptSite scriptSite) {
            var errorMessage = Global.Loc.Resolve("FormatError'InvalidNumber");

            // Both validators share one localized message: the range check requires at least 1,
            // and the integer check rejects non-integer text.
            yield return new RangeDomValidator(scriptSite) { ErrorMessage = errorMessage, ControlToValidate = id, MinimumValue = "1" };
            yield return new IntegerDomValidator(scriptSite) { ErrorMessage = errorMessage, ControlToValidate = id };
        }

        public override ColumnSelection.ColumnSort GetSort(IQuery2 query) {
            IQuery2 q = query;
            // Sorting is keyed on the first selected attribute. The loop checks the outer query
            // first, then each nested SubQuery, and falls back to the base class when none orders
            // by it.
            IAttributeDefinition ordering = Selection[0];
            while (q != null) {
                if (q.OrderBy[ordering] != null) {
                    return ColumnSelection.GetColumnSort(q.OrderBy[ordering].Direction);
                }
                q = q.SubQuery;
            }
            return base.GetSort(query);
        }

        private void AddRankIcon(RankAction ra, ICompositeRenderable container) {
            var toolTip = Global.Loc.Resolve("Rank'" + ra);

            var rankDiv = new V1Div("click-rank");
            var generalArrow = new V1Svg(new IconModel("chevron", toolTip, "move-up grid-row-btn"));
            var topArrow = new V1Svg(new IconModel("chevron-rank-to-top", toolTip, "move-top grid-row-btn"));
            // Both icon models are built, but only the one matching the action goes into the div.
            rankDiv.Add(ra == RankAction.Up ? generalArrow : topArrow);
            rankDiv.AddClass("active");
            rankDiv.Attributes.Add("title", toolTip);

            container.AddControl(rankDiv);
        }

        /// <summary>
        /// Ascending order counts up from the page start: start 20 and index 2 give 23. Descending
        /// order counts down from the total: total 50, start 20 and index 2 give 28, and the first
        /// row of the whole list gets the total.
        /// </summary>
        private static int CalculateRankValue(int index, bool isSortedAscending, int start, int total) {
            int rankValue = isSortedAscending
                ? 1 + start + index
                : total - start - index;
            return rankValue;
        }

        private static V1ControlRenderer MakeEditableRankControl(string text) {
            // A tab index of 50 puts the rank boxes into a shared keyboard order.
            return new V1TextBox("rank") {Value = text, Attributes = { { "tabindex", "50" } }};
        }

        private static V1ControlRenderer MakeReadOnlyRankControl(string text) {
            // A disabled text box shows the rank without allowing edits, in read-only mode or for
            // read-only assets.
            return new V1TextBox("rank") {
                Value = text,
                Attributes = { { "disabled", "disabled" } }
            };
        }
    }
}
