/*
 * Renders an editable, centered checkbox cell showing whether a row's asset is related to the
 * context scope. The relation is either direct, through Relation, or indirect, through
 * InheritedRelation. The constructor resolves the relations named in the profile and takes the
 * security scope relation of Relation's asset type. It adds all of them, plus an optional
 * FollowRelation, to the selection. GetCellContents serializes the cell state into a parms
 * attribute on a div and registers a client script with that div's ID.
 */
using System.Linq;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web {
	public class TargetsByColumn : CustomColumnTerm
	{
		private readonly IAttributeDefinition Relation;
		private readonly IAttributeDefinition InheritedRelation;
		private readonly IAttributeDefinition ScopeRelation;
		private readonly IAttributeDefinition FollowRelation;

		public override bool IsEditable { get { return true; } }
		public override bool IsExportable { get { return false; } }
		public override bool IsSortable { get { return false; } }

		public TargetsByColumn(Profile.IProfile config) : base(config) {
			Relation = Global.MetaModel.GetAttributeDefinition(Config["Relation"].Value);
			InheritedRelation = Global.MetaModel.GetAttributeDefinition(Config["InheritedRelation"].Value);

			var token = Config["FollowRelation"].Value;
			// An empty or missing token leaves FollowRelation null, and cells then send the scope
			// token as followattr.
			FollowRelation = string.IsNullOrEmpty(token) ? null : Global.MetaModel.GetAttributeDefinition(token);

			ScopeRelation = Relation.AssetType.SecurityScopeRelation;

			Title = Relation.DisplayName;

			AssetTypes = new AssetTypeSelection(Relation.AssetType);

			Selection.Add(Relation);
			Selection.Add(InheritedRelation);
			Selection.Add(ScopeRelation);
			if(FollowRelation!=null) {
				Selection.Add(FollowRelation);
			}
		}

		public override Justification Justification {
			get { return Justification.Center; }
		}

		public override ElviRa.Web.Controls.V1ControlRenderer GetCellContents(CellArguments args) {
			// Add mode is always editable, Edit mode only when the helper allows updating Relation
			// on this asset, and any other mode is read-only.
			var editable = args.ControlMode == ControlMode.Add || (args.ControlMode == ControlMode.Edit && Helper.CanUpdateRelation(args.Asset, Relation));
			var scopetype = Relation.RelatedAssetType;
			var scope = args.Context.FirstOrDefault(oid => oid.AssetType.Is(scopetype)) ?? Oid.Null;
			if(scope.IsNull) {
				return new Controls.V1Container();
			}
			if(editable) {
				OnRenderedEditableCell(args);
			}
			// relChecked is true only in Add mode, and the title is filled only there.
			var parms = Json.Serialize(new {
				editattr = Relation.Token,
				followattr = FollowRelation == null ? scope.Token : FollowRelation.Token,
				asset = args.Asset.Oid.Token,
				directlyChecked = Contains(args.Asset, Relation, scope),
				indirectlyChecked = Contains(args.Asset, InheritedRelation, scope),
				enabled = editable,
				title = ((args.ControlMode == ControlMode.Add) ? GetTitle() : string.Empty),
				relChecked = (args.ControlMode == ControlMode.Add)
			});
			var container = new Controls.V1Div();
			container.Attributes.Add("parms", parms);
			args.ScriptSite.RegisterScript("V1Next.Gadgets.MultiRelationCheckbox.Register(#)", container.ID);
			return container;
		}

		private string GetTitle() {
			const string descriptionSuffix = "Description";
			var title = string.Concat("MultiRelationCheckbox'", Relation.Token, "'", descriptionSuffix);
			var loc = Global.Loc.Resolve(title);
			// When the localizer returns the key unchanged, no description text exists and the
			// title stays empty.
			return loc != title ? loc : string.Empty;
		}
		private static bool Contains(Asset asset, IAttributeDefinition def, object value) {
			var attr = asset.GetAttribute(def);
			return attr != null && attr.Values.Contains(value);
		}
	}
}
