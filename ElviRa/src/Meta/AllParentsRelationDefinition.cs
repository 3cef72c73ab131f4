/*
 * Mirrors the all-children relation for the ancestor direction, with the lineage ancestor and
 * descendant columns swapped. EstablishHierarchy passes the key columns as ids and the ID column
 * as the child key. The parent's asset table comes from the base definition's asset type when
 * there is one, and otherwise from this type.
 */
using ElviRa.Relational;

namespace ElviRa.Meta
{
	internal class AllParentsRelationDefinition : LineageRelationDefinition
	{
		public AllParentsRelationDefinition(string name, AssetType assettype, AssetType relatedassettype, string reciprocalname, LineageHandler lineage, bool includeself, int maxdepth, bool isbasic)
			: base(name, assettype, relatedassettype, reciprocalname, lineage, includeself, maxdepth, isbasic)
		{
		}

		public AllParentsRelationDefinition(AllParentsRelationDefinition original, string newname)
			: base(original, newname)
		{
		}

		public AllParentsRelationDefinition(AssetType assettype, AllParentsRelationDefinition basedef)
			: base(assettype, basedef)
		{
		}

		public AllParentsRelationDefinition(AllParentsRelationDefinition originaldef, AssetType downcasttype)
			: base(originaldef, downcasttype)
		{
		}

		protected override string ParentColumn
		{
			get { return Lineage.DescendantColumn; }
		}

		protected override string ChildColumn
		{
			get { return Lineage.AncestorColumn; }
		}

		/// <summary>
		/// Unlike the children case, the parent table is enlisted explicitly, choosing the base
		/// type's table when a base definition exists. Both ids come from the lineage key column
		/// rather than the ID column.
		/// </summary>
		protected override void EstablishHierarchy(SelectBuilder parent, SelectBuilder child)
		{
			var parentjoin = parent.ProjectionMain;
			var parenttable = (Base == null) ? AssetType.EnlistAssetTable(parentjoin) : Base.AssetType.EnlistAssetTable(parentjoin);
			var childtable = ChildAssetType.EnlistAssetTable(child.ProjectionMain);
			var parentid = parent.ProjectionMain.EnlistColumn(parenttable[Lineage.KeyColumn]);
			var childid = child.ProjectionMain.EnlistColumn(childtable[Lineage.KeyColumn]);
			var childkey = child.ProjectionMain.EnlistColumn(childtable[Lineage.IDColumn]);
			child.SetHierarchy(parentid, childid, childkey);
		}
	}
}
