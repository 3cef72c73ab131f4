/*
 * Defines relations from an asset type to itself that carry type and moment begin/end column
 * names, plus a Prior relation built on them. Prior joins an audit view to find the previous audit
 * of the same asset, then hands that audit ID to the ordinary join as the moment slice.
 */
namespace ElviRa.Meta {
	using System.Collections;
	using ElviRa.Relational;

	internal class MomentRelationDefinition : SimpleRelationDefinition {
		protected readonly string TypeColumn;
		protected readonly string MomentBeginColumn;
		protected readonly string MomentEndColumn;

		public MomentRelationDefinition(string name, AssetType assettype, string recipname, string idcolumn, string typecolumn, string momentbegincolumn, string momentendcolumn, bool isbasic)
			: base(name, assettype, assettype, recipname, false, true, null, null, null, null, idcolumn, isbasic) {
			TypeColumn = typecolumn;
			MomentBeginColumn = momentbegincolumn;
			MomentEndColumn = momentendcolumn;
		}
		public MomentRelationDefinition(AssetType assettype, MomentRelationDefinition basedef)
			: base(assettype, basedef) {
			TypeColumn = basedef.TypeColumn;
			MomentBeginColumn = basedef.MomentBeginColumn;
			MomentEndColumn = basedef.MomentEndColumn;
			// The related type is reset to the derived asset type, so the relation keeps pointing
			// at its own type.
			OverrideRelatedAsset(assettype);
		}
		/// <summary>
		/// The key column passed to the base as idcolumn.
		/// </summary>
		protected string IDColumn {
			get { return Column; }
		}
	}
	internal class PriorAttributeDefinition : MomentRelationDefinition {
		public PriorAttributeDefinition(AssetType assettype, string idcolumn, string typecolumn, string momentbegincolumn, string momentendcolumn, bool isbasic)
			: base("Prior", assettype, null, idcolumn, typecolumn, momentbegincolumn, momentendcolumn, isbasic) {
		}
		public PriorAttributeDefinition(AssetType assettype, PriorAttributeDefinition basedef)
			: base(assettype, basedef) {
		}
		protected override AssetJoin InternalJoinTo(AssetJoin join) {
			return join.JoinPrior();
		}
		public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity) {
			// Must run before the base join: it replaces momentslice by reference, so the related
			// asset is read at the prior audit instead of the current one.
			table = PriorMomentSlice(table.Unwrapped, generate, ref momentslice);
			return base.JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
		}
		private FromClause PriorMomentSlice(FromClause table, AliasGenerator generate, ref Expression momentslice) {
			// Matches the view row for this asset's ID and type at the current audit; that row's
			// PriorAuditID becomes the new moment slice.
			var aa = table.LeftJoin("AssetAuditWithPrior", generate.Alias("AAV"));
			aa.OnFieldsEqual("ID", IDColumn);
			aa.OnFieldsEqual("AssetType", TypeColumn);
			aa.OnFieldEqual("AuditID", momentslice);
			momentslice = aa["PriorAuditID"];
			return aa;
		}
	}
}
