/*
 * Supplies a grid column for Epic and Scope assets that shows how many open blocking issues lie
 * beneath the row's asset. GetNeededAttributes requests four rollup attributes. GetValue picks the
 * pair that matches the asset type and adds them together. The string, export and cell methods all
 * reuse GetValue.
 */
using System;
using ElviRa;
using ElviRa.Profile;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web {
    public class BlockingIssuesRollupColumn : CustomColumnTerm {
        private readonly IAssetType EpicAssetType = Helper.ToAssetType("Epic");
        private readonly IAssetType ScopeAssetType = Helper.ToAssetType("Scope");
                
        /// <summary>
        /// Each definition is rebuilt through Helper on every access. All four paths skip Dead
        /// items and Closed issues and take a distinct count of the blocking issues they reach.
        /// </summary>
        private IAttributeDefinition EpicBlocksCountDefinition => Helper
            .ToAttributeDefinition("Epic.SubsMeAndDown:Epic[AssetState!='Dead'].BlockingIssues[AssetState!='Closed'].@DistinctCount");
        private IAttributeDefinition BacklogBlocksCountDefinition => Helper
            .ToAttributeDefinition("Epic.SubsAndDown:PrimaryWorkitem[AssetState!='Dead'].BlockingIssues[AssetState!='Closed'].@DistinctCount");
        /// <summary>
        /// The per-scope variants walk the scope and its child scopes, keeping only workitems
        /// matched against the $Epic parameter.
        /// </summary>
        private IAttributeDefinition EpicBlocksPerScopeCountDefinition => Helper
            .ToAttributeDefinition("Scope.ChildrenMeAndDown[AssetState!='Dead'].Workitems:Epic[SuperMeAndUp=$Epic;AssetState!='Dead'].BlockingIssues[AssetState!='Closed'].@DistinctCount");
        private IAttributeDefinition BacklogBlocksPerScopeCountDefinition => Helper
            .ToAttributeDefinition("Scope.ChildrenMeAndDown[AssetState!='Dead'].Workitems:PrimaryWorkitem[SuperAndUp:Epic=$Epic;AssetState!='Dead'].BlockingIssues[AssetState!='Closed'].@DistinctCount");

        public BlockingIssuesRollupColumn(IProfile config) : base(config) {
            AssetTypes = new AssetTypeSelection(EpicAssetType, ScopeAssetType);
            Title = "ColumnTitle'BlockingIssuesRollup";
        }

        /// <summary>
        /// GetValue reads these four values from the asset, so dropping one here leaves that
        /// attribute unrequested.
        /// </summary>
        public override AttributeSelection GetNeededAttributes(IControlManager controlManager) {
            var attribs = new AttributeSelection();
            attribs.Add(EpicBlocksCountDefinition);
            attribs.Add(BacklogBlocksCountDefinition);
            attribs.Add(EpicBlocksPerScopeCountDefinition);
            attribs.Add(BacklogBlocksPerScopeCountDefinition);
            return attribs;
        }
       
        public override object GetValue(CellArguments args) {
            // Epic rows add the epic-side and backlog-side counts, and Convert.ToInt32 turns a
            // null value into 0. Example: 2 open issues reached through epics and 3 through
            // primary workitems give 5.
            if(args.Asset.AssetType.Is(EpicAssetType)) {
                return Convert.ToInt32(args.Asset.GetAttributeValue(EpicBlocksCountDefinition))
                    + Convert.ToInt32(args.Asset.GetAttributeValue(BacklogBlocksCountDefinition));
            }
            else {
                // Every non-Epic asset, Scope rows included, uses the per-scope pair of counts.
                return Convert.ToInt32(args.Asset.GetAttributeValue(EpicBlocksPerScopeCountDefinition))
                    + Convert.ToInt32(args.Asset.GetAttributeValue(BacklogBlocksPerScopeCountDefinition));
            }
        }

        public override string GetStringValue(CellArguments args) {
            return GetValue(args).ToString();
        }

        public override object GetExportValue(CellArguments args) {
            return GetValue(args);
        }

        /// <summary>
        /// Matches GetExportValue, which returns the int sum from GetValue.
        /// </summary>
        public override Type GetExportValueType(CellArguments args) {
            return typeof(int);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            var span = new V1Span();
            span.Add(GetStringValue(args));
            return span;
        } 
       
        public override Justification Justification {
            get { return Justification.Center; }
        }

        public override bool IsExportable {
            get { return true; }
        }

        public override bool IsEditable {
            get { return false; }
        }
    }
}
