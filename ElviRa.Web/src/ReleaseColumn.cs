/*
 * Shows the workitem column's usual cell only when the parent of the workitem's scope allows
 * adding children; otherwise it renders an empty container.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web {
    public class ReleaseColumn : CustomColumnTerm {
        private readonly IAttributeDefinition _scopeParentCanAddChild;
        private readonly IAttributeDefinition _scope;

        public ReleaseColumn(ElviRa.Profile.IProfile config)
            : base(config) {
            _scopeParentCanAddChild = Meta.GetAttributeDefinition("Workitem.Scope.Parent.CanAddChild");
            _scope = Meta.GetAttributeDefinition("Workitem.Scope");
            // Limits the column to the asset type that owns the Workitem.Scope attribute.
            AssetTypes = new AssetTypeSelection(new[] {_scope.AssetType});
            Selection.Add(_scope);
            Selection.Add(_scopeParentCanAddChild);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            var cba = args.Asset.GetAttribute(_scopeParentCanAddChild);
            // A missing attribute and a false value both lead to the empty cell.
            if (cba == null || !(bool) cba.Value) {
                return new V1Div {new V1Container()};
            }

            return base.GetCellContents(args);
        }
    }
}
