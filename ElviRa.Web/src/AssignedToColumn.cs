/*
 * Renders a centered icon that shows whether a row's asset is assigned to the scope found in the
 * current context. The assignment is either direct, through Relation, or indirect, through
 * InheritedRelation. The constructor reads both relation names, the inherited type token and an
 * Images map from the profile. It adds both relations and the security scope relation to the query
 * selection so that GetCellContents can read their values.
 */
using System.Collections;
using System.Linq;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web
{
	public class AssignedToColumn : CustomColumnTerm
	{
		private readonly Hashtable images;
		private readonly IAttributeDefinition Relation;
		private readonly IAttributeDefinition InheritedRelation;
		private readonly string InheritedRelationType;

		public override Justification Justification {
			get { return Justification.Center; }
		}

		public AssignedToColumn(Profile.IProfile config) : base(config) {
			images = new Hashtable();
			var icons = new Profile.ChildEnumeratingProfile(Config["Images"]);
			foreach(var icon in icons) {
				images.Add(icon.Name, icon.Value);
			}

			Relation = Global.MetaModel.GetAttributeDefinition(Config["Relation"].Value);
			InheritedRelation = Global.MetaModel.GetAttributeDefinition(Config["InheritedRelation"].Value);
			InheritedRelationType = Config["InheritedRelationType"].Value;
			AssetTypes = new AssetTypeSelection(Relation.AssetType);
			Selection.Add(Relation);
			Selection.Add(InheritedRelation);
			Selection.Add(Relation.AssetType.SecurityScopeRelation);
		}

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			var scopetype = Relation.RelatedAssetType;
			// The scope is the first context oid whose type is the relation's related type, and
			// without one the cell is an empty container.
			var scope = args.Context.FirstOrDefault(oid => oid.AssetType.Is(scopetype)) ?? Oid.Null;
			if(scope.IsNull) {
				return new Controls.V1Container();
			}
			string actualAssetType = null, scopeAssetType = scope.AssetType.Token, relationAssetType = null;
			// A direct assignment takes precedence over an inherited one, and if neither holds an
			// empty span is returned.
			if(args.Asset.GetAttribute(Relation).Values.Contains(scope)) {
				actualAssetType = scope.AssetType.Token;
			} else if(args.Asset.GetAttribute(InheritedRelation).Values.Contains(scope)) {
				actualAssetType = InheritedRelationType;
				relationAssetType = InheritedRelationType;
			}
			if(actualAssetType == null) {
				return new V1Span();
			}
			// The tooltip key carries the scope type, and it also carries the inherited type when
			// the assignment is indirect.
			var title = "GoalDirectlyAssignedTo'" + scopeAssetType;
			if(relationAssetType != null) {
				title = "GoalIndirectlyAssignedTo'" + scopeAssetType + "'" + relationAssetType;
			}
			
			var iconService = ServiceLocator.Locator.Resolve<IAssetIconService>();
			return iconService.GetAssetIcon(actualAssetType, null, null, Global.Loc.Resolve(title));
		}
	}
}
